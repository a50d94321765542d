/*
 * Orbits the camera rig from the controls panel's drag vector and eases it back to centre when the
 * animal moves without touch input. Yaw turns the X rig and pitch turns the Y rig. Pitch is
 * clamped to 40° either side of level.
 */
using UnityEngine;

public class RotateCamAbility : PassiveAbility
{
	public Transform camRigX;
	public Transform camRigY;

	private BaseMoveAbility moveAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		moveAbility = GetAbility<BaseMoveAbility>();
	}

	public override void Act()
	{
		if (ControlsPanel.Instance == null)
		{
			return;
		}

		float currentV = moveAbility.moveDirection.z;
		// While moving forward or back with the panel idle, both rigs ease toward identity at a
		// rate of 8 × frame time instead of taking input.
		if (!ControlsPanel.Instance.active && Mathf.Abs(currentV) > 0.1f)
		{

			camRigX.localRotation = Quaternion.Lerp(camRigX.localRotation, Quaternion.identity, Time.deltaTime * 8f);
			camRigY.localRotation = Quaternion.Lerp(camRigY.localRotation, Quaternion.identity, Time.deltaTime * 8f);
			return;
		}
		
		Vector3 vector = ControlsPanel.Instance.currentVector;
		
		camRigY.Rotate(vector.y, 0, 0);
		camRigX.Rotate(0, -vector.x, 0);

		Vector3 yEuler = camRigY.eulerAngles;
		// Euler x wraps into 0–360, so values above 180 are upward pitch. 300 clamps to 320, 350
		// stays, and 60 clamps to 40.
		if (yEuler.x > 180)
		{
			yEuler.x = Mathf.Clamp(yEuler.x, 320, 360);
		}
		else
		{
			yEuler.x = Mathf.Clamp(yEuler.x, 0, 40);
		}
		
		camRigY.eulerAngles = yEuler;
		camRigY.localEulerAngles = camRigY.localEulerAngles.XY();
	}
}
