/*
 * Sends the animal to sleep, either at a Home or when ForcedSleep is called. Entering a Home
 * trigger stores it and adds an activator. The sleep coroutine freezes physics, blocks every other
 * active ability, fades to black and pauses time for 6 real seconds. It then restores everything,
 * refills health and regenerates sleepiness by the given amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Prefix("Сон")]
[RequiredAbility(typeof(Sleepinness))]
public class SleepAbility : ActiveAbility, IItemChecker
{
	public float sleepTime = 5;
	public float forcedSleepRegen = 30;

	public Sprite sleepSprite;

	public PlayerTriggerCollider triggerCollider;

	private Sleepinness sleepiness;
	private Health health;

	private Home home;

	private List<Ability> disabledAbilities;
	private Coroutine sleepCoroutine;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
		sleepiness = GetAbility<Sleepinness>();
		triggerCollider.itemCheckers.Add(this);

		gameObject.SetActive(false);
	}

	public override void Act()
	{
		base.Act();
		StartCoroutine(SleepCoroutine(10000));
	}

	public void CheckItem(GameObject item)
	{
		Home itemHome = item.GetComponent<Home>();
		if (itemHome != null)
		{
			home = itemHome;
			AddActivator(item);
		}
	}

	public void UncheckItem(GameObject item)
	{
		RemoveActivator(item);
	}

	public void ForcedSleep()
	{
		// Self-activation is removed at the end of the coroutine.
		AddActivator(this);
		if (sleepCoroutine != null)
		{
			StopCoroutine(sleepCoroutine);
		}
		sleepCoroutine = StartCoroutine(SleepCoroutine(forcedSleepRegen));
	}

	private IEnumerator SleepCoroutine(float sleepinnessRegen)
	{
		button.gameObject.SetActive(false);
		if (animal.cc != null)
		{
			animal.cc.enabled = false;
		}

		// The original constraints are saved so they can be restored after FreezeAll.
		RigidbodyConstraints constraints = animal.rb != null ? animal.rb.constraints : RigidbodyConstraints.None;

		disabledAbilities = new List<Ability>();
		foreach (Ability ability in animal.abilities)
		{
			// Only currently active abilities are recorded, so the ones already inactive are not
			// unblocked when sleep ends.
			if (ability != this && ability.gameObject.activeSelf)
			{
				disabledAbilities.Add(ability);
				ability.AddDeactivator(this);
			}
		}

		if (animal.rb != null)
		{
			animal.rb.constraints = RigidbodyConstraints.FreezeAll;
		}

		UIController.Instance.SetControlButtons(false);
		UIController.Instance.FadeTo(Color.black, 1);
		yield return new WaitForSeconds(1.5f);
		// With timeScale at 0, scaled waits would not advance. The wait below therefore uses
		// realtimeSinceStartup.
		Time.timeScale = 0;
		UIController.Instance.ShowProgressBar(sleepSprite, 0, 1, 5, true);

		float startTime = Time.realtimeSinceStartup;
		while(startTime + 6 > Time.realtimeSinceStartup)
		{
			yield return null;
		}

		Time.timeScale = 1;

		UIController.Instance.FadeTo(Color.clear, 1);
		UIController.Instance.SetControlButtons(true);

		if (animal.rb != null)
		{
			animal.rb.constraints = constraints;
		}
		if (animal.cc != null)
		{
			animal.cc.enabled = true;
		}

		foreach (Ability ability in disabledAbilities)
		{
			ability.RemoveDeactivator(this);
		}

		health.Value = health.maxValue;
		sleepiness.Regen(sleepinnessRegen);
		RemoveActivator(this);
	}
}
