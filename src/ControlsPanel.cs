using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The camera touch area: while it is held, the drag of each frame turns the camera rig.
/// </summary>
public class ControlsPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	public static ControlsPanel Instance { get; private set; }

	/// <summary>
	/// True while the panel is touched.
	/// </summary>
	public bool active { get; private set; }
	/// <summary>
	/// The drag of the current frame; zero in a frame without one.
	/// </summary>
	public Vector3 currentVector { get; private set; }

	bool dragged;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		// A drag received since the last Update stays for this frame; later frames read zero.
		if (!dragged)
		{
			currentVector = Vector3.zero;
		}
		dragged = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		active = true;
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector3 delta = eventData.delta;
		currentVector = dragged ? currentVector + delta : delta;
		dragged = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		active = false;
		dragged = false;
		currentVector = Vector3.zero;
	}
}
