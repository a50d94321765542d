using UnityEngine;

/// <summary>
/// Hunger: satiety falls over time, and while it is 0 the animal is "starving" and loses health.
/// </summary>
public class Satiety : StatAbility
{
	/// <summary>
	/// Satiety lost per second.
	/// </summary>
	public float hungerRate = 0.5f;
	/// <summary>
	/// Health lost per second while satiety is 0.
	/// </summary>
	public float starvingDamage = 2f;

	private Health health;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
	}

	public override void Act()
	{
		base.Act();
		Value -= hungerRate * refreshTime;
		if (Value <= 0f && health != null && health.Value > 0f)
		{
			health.ApplyDamage(this, "starving", starvingDamage * refreshTime);
		}
	}
}
