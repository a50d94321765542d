/*
 * Handles a timed poison attack that damages every enemy inside a trigger for fireDuration seconds
 * while draining venom. Act opens the window: it blocks the listed abilities, plays the particles
 * and animation, and stops walking. Update either closes the window and restores those, or applies
 * damage each frame. The trigger's CheckItem and UncheckItem keep the list of enemy healths
 * current. Venom changes switch the ability's own activator, so it is usable only when venom is at
 * least neededVenom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[UsesAnimation("poisonAttack")]
[RequiredAbility(typeof(Venom))]
[Prefix("Ядовитая атака", "Poison attack")]
public class PoisonAttack : ActiveAbility, IItemChecker
{
	public float poisonDuration = 10;
	public float damagePerSecondEncrease = 5;
	public float damagePerSecond = 5;
	public float neededVenom = 15;
	public float fireDuration = 1;
	public float updateVenomRate = 0.3f;

	public System.Action<PoisonAttack, Health> Attacked;
	public System.Action<Animal> Kill;

	public PlayerTriggerCollider trigger;
	public ParticleSystem particle;

	public List<Ability> abilitiesToDeactivate;

	/// <summary>
	/// -1 marks that no attack window is running.
	/// </summary>
	private float fireStartTime = -1;
	private float tickTime;
	private Venom venom;

	private MoveAbility moveAbility;

	private List<Health> otherAnimalsHealths;
	private List<PoisonedHealth> poisonedHealths;

	private List<Health> healthsToRemove;

	public override void AbilityAwake()
	{
		healthsToRemove = new List<Health>();
		otherAnimalsHealths = new List<Health>();
		poisonedHealths = new List<PoisonedHealth>();

		disableAbilityItself = false;

		fireStartTime = -1;
		// The first venom deduction happens after one full interval has counted down.
		tickTime = updateVenomRate;

		moveAbility = GetAbility<MoveAbility>();

		venom = GetAbility<Venom>();
		if (venom != null)
		{
			// Listening for venom changes is what enables and disables the attack.
			venom.ValueChanged += OnVenomChanged;
		}
		else
		{
			Debug.Log("У животного " + animal.name + " нет абилки Venom!");
		}

		base.AbilityAwake();
	}

	public override void AbilityStart()
	{
		base.AbilityStart();
		if (particle != null)
		{
			particle.gameObject.SetActive(false);
		}
		trigger.itemCheckers.Add(this);
	}

	public override void Act()
	{
		base.Act();
		foreach (Ability ability in abilitiesToDeactivate)
		{
			ability.AddDeactivator(this);
		}

		fireStartTime = Time.time;
		if (particle != null)
		{
			particle.gameObject.SetActive(true);
			particle.Play();
		}
		animal.animators.ForEach(animator => animator.SetTrigger("poisonAttack"));
		// Walking stays off until Update takes the closing branch.
		moveAbility.canWalk = false;
	}

	private void Update()
	{
		// This branch is taken once the window has elapsed, and also whenever fireStartTime is -1
		// and -1 + fireDuration is below Time.time. It restores walking and removes the
		// deactivators.
		if (fireStartTime + fireDuration < Time.time)
		{
			fireStartTime = -1;
			if (particle != null && particle.gameObject.activeSelf)
			{
				particle.Stop();
				particle.gameObject.SetActive(false);
			}

			moveAbility.canWalk = true;
			foreach (Ability ability in abilitiesToDeactivate)
			{
				ability.RemoveDeactivator(this);
			}
		}
		else if (fireStartTime != -1)
		{
			healthsToRemove.Clear();
			foreach (Health health in otherAnimalsHealths)
			{
				if (health == null)
				{
					continue;
				}

				// Damage is scaled by frame time, so damagePerSecond 5 deals 5 per second of
				// overlap.
				health.ApplyDamage(this, "Poisoned", damagePerSecond * Time.deltaTime);
				if (health.Value <= 0)
				{
					// Dead targets are collected here and removed after the loop, because removing
					// from a list during foreach throws.
					healthsToRemove.Add(health);
				}

				if (Attacked != null)
				{
					Attacked(this, health);
				}
			}

			if (healthsToRemove.Count != 0)
			{
				foreach (Health health in healthsToRemove)
				{
					otherAnimalsHealths.Remove(health);
				}
			}

			if (venom)
			{
				if (tickTime <= 0)
				{
					// The drain is taken in chunks, each neededVenom * updateVenomRate. With 15
					// and 0.3, 4.5 is taken every 0.3 s, about 15 per second.
					venom.Value -= neededVenom * updateVenomRate;
					tickTime = updateVenomRate;
				}
				else
				{
					tickTime -= Time.deltaTime;
				}
			}
		}
	}

	private void OnAnimalKilled(Health health, string message)
	{
		if (Kill != null)
		{
			Kill(health.animal);
		}
	}

	private void OnVenomChanged(StatAbility stat, float delta)
	{
		if (venom.Value < neededVenom)
		{
			RemoveActivator(this);
		}
		else
		{
			AddActivator(this);
		}
	}

	private void OnAnimalDies(Health health, string message)
	{
		poisonedHealths.RemoveAll(o => o.health == health);
	}

	public override void UpdateLevel()
	{
		// Adds on top of the current value, scaled by the level.
		damagePerSecond += (damagePerSecondEncrease * level);
	}

	public void CheckItem(GameObject item)
	{
		Animal animal = item.GetComponent<Animal>();
		// Only animals on another side are tracked.
		if (animal != null && animal.side != this.animal.side)
		{
			Health health = animal.GetAbility<Health>();
			// Only living enemies are added. Their death raises Kill with the dead animal.
			if (health != null && health.Value > 0f)
			{
				otherAnimalsHealths.Add(health);
				health.Death += OnAnimalKilled;
			}
		}
	}

	public void UncheckItem(GameObject item)
	{
		Animal animal = item.GetComponent<Animal>();
		if (animal != null && animal.side != this.animal.side)
		{
			Health health = animal.GetAbility<Health>();
			if (health != null)
			{
				otherAnimalsHealths.Remove(health);
				health.Death -= OnAnimalKilled;
			}
		}
	}

	public class PoisonedHealth
	{
		public Health health;
		public float startTime;

		public PoisonedHealth(Health health)
		{
			this.health = health;
			startTime = Time.time;
		}
	}
}
