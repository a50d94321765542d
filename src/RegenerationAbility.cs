/*
 * Passively heals the animal while it is fed: each refresh adds regenSpeed per second times the
 * refresh interval. Healing happens only when satiety is above 0.1. Leveling replaces the speed
 * from a per-level table.
 */
using UnityEngine;

[TargetRefresh(refreshType = RefreshMask.UpdateOrTimer, refreshMin = 0.01f, refreshMax = 3f, refreshTime = 2.0f, preferredRefresh = PassiveAbility.RefreshType.TimedDelay)]
[Prefix("Регенерация", "Regeneration")]
[RequiredAbility(typeof(Health))]
public class RegenerationAbility : PassiveAbility
{
	public float[] perLevelRegenerationSpeed;
	public float regenSpeed = 0.5f;

	private Health health;
	private Satiety satiety;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
		satiety = GetAbility<Satiety>();
	}

	public override void Act()
	{
		base.Act();
		if (satiety.Value > 0.1f)
		{
			// The default timed refresh is 2 s, so regenSpeed 0.5 restores 1 health per act.
			health.Value += regenSpeed * refreshTime;
		}
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();
		// The table must have an entry at index level.
		regenSpeed = perLevelRegenerationSpeed[level];
	}
}
