/*
 * Measures mouse movement each frame while the left button is held, exposing it in dx and dy
 * scaled by frame time. A press starts sampling. A release switches the whole component off, so
 * SetIsOn(true) is needed before another swipe registers.
 */
using UnityEngine;
namespace SwipeControls {
public class SimpleSwipe : MonoBehaviour
{
	public float dx;
	public float dy;
	public bool isOn = true;

	public bool isUnscaledDeltaTime;


	/// <summary>
	/// Switching off clears the stored positions and outputs. Switching on leaves them as they
	/// were.
	/// </summary>
	public void SetIsOn(bool b)
	{
		isOn = b;
		if (!isOn)
		{
			mouseCurrX = 0;
			mousePrevX = 0;
			mouseCurrY = 0;
			mousePrevY = 0;
			dy = 0;
			dx = 0;
		}
	}

	float mouseCurrX;
	float mousePrevX;
	float mouseCurrY;
	float mousePrevY;

	bool sampling;


	float dt;

	void Update()
	{
		if (isOn)
		{
			if (Input.GetMouseButtonDown(0))
			{

				// Sampling stays open for 1000 seconds from the press; once dt drops below zero, it
				// stops until the next press.
				dt = 1000;
				sampling = true;
				dy = 0;
				mouseCurrX = Input.mousePosition.x;
				mousePrevX = mouseCurrX;
				mouseCurrY = Input.mousePosition.y;
				mousePrevY = mouseCurrY;
			}

			if (Input.GetMouseButtonUp(0))
			{
				// This disables the component itself, not just sampling, so later presses are
				// ignored until SetIsOn(true).
				isOn = false;
				dy = 0;
				dx = 0;
			}


			if (dt < 0)
			{
				dt = 0;
				sampling = false;
			}
			else
			{
				if (isUnscaledDeltaTime)
					dt -= Time.unscaledDeltaTime;
				else
					dt -= Time.deltaTime;
				if (sampling)
				{

					mousePrevX = mouseCurrX;
					mouseCurrX = Input.mousePosition.x;
					// Positions 100 then 112 give dx 12 before time scaling.
					dx = mouseCurrX - mousePrevX;

					mousePrevY = mouseCurrY;
					mouseCurrY = Input.mousePosition.y;
					dy = mouseCurrY - mousePrevY;
				}
			}


			// At 0.02 s per frame, a 12-pixel move becomes dx 0.24.
			if (isUnscaledDeltaTime)
			{

				dx *= Time.unscaledDeltaTime;
				dy *= Time.unscaledDeltaTime;
			}
			else
			{
				dx *= Time.deltaTime;
				dy *= Time.deltaTime;

			}
		}
		else
		{
			dx = 0;
			dy = 0;
		}
	}
}
}
