/*
 * Manages a regenerating endurance stat whose refill rate drops as the animal moves forward or
 * back harder. Each refresh it reads the current move ability's forward input, picks a per-second
 * rate, and scales it by the refresh interval. The movement source can switch at runtime through
 * the move-type change event.
 */
using UnityEngine;
[Prefix("Выносливость", "Endurance")]
public class Endurance : StatAbility
{
	public float regenRate = 10;
	public float slowdownSpeedValue = 5;

	private BaseMoveAbility moveAbility;
	private AttackAbility attackAbility;


	public override void AbilityStart()
	{
		// Replaced by ChangeMove whenever the movement mode switches, so Act always reads the
		// active mode's input.
		moveAbility = GetAbility<BaseMoveAbility>();
		ChangeMoveTypeAbility cm = GetAbility<ChangeMoveTypeAbility>();
		if (cm)
		{
			cm.MoveTypeChanged += ChangeMove;
		
		}
		attackAbility = GetAbility<AttackAbility>();
		
		base.AbilityStart();
	}

	private void ChangeMove(BaseMoveAbility obj)
	{
		moveAbility = obj;
	}

	public override void Act()
	{
		float regenValue = regenRate;
		// Only the forward/back axis counts. Example: z = -0.3 gives 0.3, so the rate becomes
		// Regeneration / 2; z = 0.8 stops regeneration; z = 0 keeps the full regenRate.
		float movement = Mathf.Abs(moveAbility.moveDirection.z);
		if (movement > 0)
		{
			if (movement > 0.5f)
			{
				regenValue = 0;
			}
			else
			{
				regenValue = Regeneration / 2.0f;
			}
		}
		
		
		// The rate is per second, so it is multiplied by the interval between refreshes; regenRate
		// 10 with refreshTime 0.5 adds 5.
		Value += regenValue * refreshTime;
	}

	/// <summary>
	/// Adds the signed amount directly, so callers pass a negative value to spend endurance.
	/// </summary>
	public void Change(float change)
	{
		Value += change;
	}
}
