/*
 * Drags a UI element sideways to follow the mouse while active. Its x eases toward the start
 * position plus the mouse's horizontal offset, clamped between leftBorderX and half the screen
 * width. SetActiveSwipe(true) records those start points.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SwipeControls {
public class SwipePanelLevel : MonoBehaviour
{

	public bool isOn;

	Transform tr;
	RectTransform rtr;

	Vector3 target;
	Vector3 targetStart;
	Vector3 posStart;
	Vector3 posDelta;

	public float leftBorderX;

	public float speed = 1;

	float px;

	// Use this for initialization
	void Awake()
	{
		tr = GetComponent<Transform>();
		rtr = GetComponent<RectTransform>();
	}

	public void SetActiveSwipe(bool b)
	{
		isOn = b;
		if (isOn)
		{
			targetStart = Input.mousePosition;
			posStart = tr.position;
			px = tr.position.x;
		}
	}

	void Update()
	{
		if (isOn)
		{


			target = posStart + new Vector3((Input.mousePosition - targetStart).x, 0, 0);


			// With speed 1 at 0.02 s per frame, px covers 2% of the remaining gap each frame.
			px = Mathf.Lerp(px, target.x, Time.deltaTime * speed);

			tr.position = new Vector3(px, tr.position.y, tr.position.z);
			if (leftBorderX > tr.position.x)
			{

				tr.position = new Vector3(leftBorderX, tr.position.y, tr.position.z);
				px = leftBorderX;
			}
			else
			{
				// Screen.width / 2 is integer division, so a width of 1081 clamps at 540.
				if (tr.position.x > Screen.width / 2)
				{

					tr.position = new Vector3(Screen.width / 2, tr.position.y, tr.position.z);
					px = Screen.width / 2;

				}
			}
		}
	}
}
}
