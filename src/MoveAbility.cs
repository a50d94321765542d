using UnityEngine;

/// <summary>
/// Ordinary ground movement: the joystick, or the path target for bots, turns the animal and
/// moves it forward.
/// </summary>
public class MoveAbility : BaseMoveAbility
{
	/// <summary>
	/// While false the animal stands still.
	/// </summary>
	public bool canWalk = true;
	/// <summary>
	/// Whether the body follows the ground's tilt. Kept for the water ability, which turns it off;
	/// nothing tilts the body here.
	/// </summary>
	public bool rotateToGround = true;

	protected override void Move()
	{
		if (!canWalk)
		{
			moveDirection = Vector3.zero;
		}
		var self = animal.animalTransform;
		self.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);
		var velocity = self.forward * moveDirection.z * moveSpeed * speedMultiplier;
		if (animal.cc != null)
		{
			animal.cc.Move(velocity * refreshTime);
		}
		else
		{
			// The vertical speed is left to gravity and jumps.
			velocity.y = animal.rb.velocity.y;
			animal.rb.velocity = velocity;
		}
	}

	protected override void CastPlayerJoystick()
	{
		var joystick = Player.Instance.Joystick;
		moveDirection = new Vector3(joystick.x, 0f, joystick.y);
	}

	protected override void CastBotMovement()
	{
		var self = animal.animalTransform;
		var target = pathFindAbility != null ? pathFindAbility.target : null;
		if (target == null || target == self)
		{
			moveDirection = Vector3.zero;
			return;
		}
		var localTarget = self.InverseTransformDirection(target.position - self.position);
		if (pathFindAbility.TargetReached)
		{
			// At the target the bot stops, turning to face it when asked; the turn eases in below
			// 45 degrees.
			moveDirection = Vector3.zero;
			if (pathFindAbility.needToLookAtTarget)
			{
				moveDirection.x = Mathf.Clamp(Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg / 45f, -1f, 1f);
			}
			return;
		}
		moveDirection = localTarget.XZ().normalized;
		// Within one unit of the target, forward speed is cubed so the bot eases in, e.g. 0.5
		// gives 0.125.
		if (localTarget.z < 1f && localTarget.z > -1f)
		{
			moveDirection.z = localTarget.z * localTarget.z * localTarget.z;
		}
	}
}
