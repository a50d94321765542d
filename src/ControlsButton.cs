using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An on-screen forward or back button that passes its pointer events on, with itself.
/// </summary>
public class ControlsButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	/// <summary>
	/// True for the forward button, false for the back one.
	/// </summary>
	public bool forward;

	public System.Action<PointerEventData, ControlsButton> PointerDown;
	public System.Action<PointerEventData, ControlsButton> PointerEnter;
	public System.Action<PointerEventData, ControlsButton> PointerExit;
	public System.Action<PointerEventData, ControlsButton> PointerUp;

	/// <summary>
	/// True while the button is shown (its object is active).
	/// </summary>
	public bool active
	{
		get { return gameObject.activeSelf; }
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		PointerDown?.Invoke(eventData, this);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		PointerEnter?.Invoke(eventData, this);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		PointerExit?.Invoke(eventData, this);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		PointerUp?.Invoke(eventData, this);
	}
}
