/*
 * Provides a player-toggled sprint that raises every move ability's speed by a per-level
 * multiplier while draining endurance. It starts blocked by its own deactivator. Enable removes
 * that block and Disable adds it back, setting the multiplier to 1. Act drains endurance each
 * refresh and turns sprint off at zero. For the player, the button is disabled and sprint stops
 * once endurance is 5 or less.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[TargetRefresh(refreshType = RefreshMask.Update)]
[Prefix("Спринт", "Sprint")]
[RequiredAbility(typeof(Endurance))]
public class SprintAbility : PassiveAbility
{
	public Button button;

	public float[] perLevelSpeedMultipliers;

	[Header("Sprint")]
	public float enduranceDecrease = 5;

	private List<BaseMoveAbility> moveAbilities;
	private Endurance endurance;
	private float startTime;

	public override void AbilityStart()
	{
		base.AbilityStart();

		moveAbilities = GetAbilities<BaseMoveAbility>();
		endurance = GetAbility<Endurance>();

		// The self-deactivator keeps sprint off until Enable is called.
		AddDeactivator(this);
	}

	private void Update()
	{
		if (playerAbility)
		{
			// Sprint stops at 5 or below, before endurance runs out.
			if (endurance.Value <= 5)
			{
				button.interactable = false;
				Disable();
			}
			else
			{
				button.interactable = true;
			}
		}
	}

	public void Enable()
	{
		if (!active && endurance.Value > 0)
		{
			RemoveDeactivator(this);
			foreach (BaseMoveAbility ability in moveAbilities)
			{
				// The multiplier is read at the current level, so the array needs an entry at that
				// index.
				ability.AddMultiplier(this, perLevelSpeedMultipliers[this.level]);
			}
		}
	}

	public void Disable()
	{
		if (active)
		{
			AddDeactivator(this);
			foreach (BaseMoveAbility ability in moveAbilities)
			{
				ability.AddMultiplier(this, 1);
			}
		}
	}

	protected override void UpdateState()
	{
		base.UpdateState();

		if (button != null)
		{
			// The button shows only when no deactivator other than this one is present; sprint's
			// own off state leaves it visible.
			button.gameObject.SetActive(!deactivators.Exists(o => o != this));
		}
	}

	public override void Act()
	{
		base.Act();
		if (active)
		{
			// Drain scales with the refresh interval: 5 with refreshTime 0.1 removes 0.5 per act.
			endurance.Value -= enduranceDecrease * refreshTime;

		}

		if (endurance.Value <= 0)
		{
			Disable();
		}
	}
}
