/*
 * Turns a bot into a follower of another animal once SetAlly is called. It leaves the bot manager,
 * takes the ally side, stops being peaceful and follows its ally. Aggressive animals that entered
 * the trigger with their chase activated and are still alive go into enemies; while any remain,
 * the bot attacks. With none, if it is following its ally or its target animal has 0 health, it
 * sphere-casts around itself for such animals and targets one. Straying more than
 * maxPlayerDistance from the ally drops all enemies. DeleteAlly undoes SetAlly's side, peace and
 * checker changes.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Prefix("Союзник", "Ally", PrefixAttribute.PrefixType.Show)]
[TargetRefresh(refreshType = RefreshMask.Timer, refreshMin = 0.2f, refreshMax = 5f, refreshTime = 2f)]
[RequiredAbility(typeof(PeacefulAbility), typeof(PathFindAbility), typeof(AttackAbility))]
public class AllyAbility : PassiveAbility, IItemChecker {
	public Action<AllyAbility> BecameAlly;


	public PlayerTriggerCollider triggerCollider;
	public float maxPlayerDistance = 30;

	public bool isAlly;

	public bool iFuckedWithYou;

	public float allyDefenseRadius;
	public LayerMask allyDefenseMask;

	
	private PathFindAbility pathFindAbility;
	private PeacefulAbility peacefulAbility;
	private AttackAbility attackAbility;
	private Health health;

	private Animal ally;
	private List<AgressiveAbility> enemies;
	
	public override void AbilityAwake() {
		base.AbilityAwake();

		enemies = new List<AgressiveAbility>();

		pathFindAbility = GetAbility<PathFindAbility>();
		peacefulAbility = GetAbility<PeacefulAbility>();
		attackAbility = GetAbility<AttackAbility>();

		health = GetAbility<Health>();
	}
	/// <summary>
	/// In angry-animal mode with the player as ally, a dead follower lowers the player's pack
	/// count.
	/// </summary>
	private void OnDeath(Health health, string source)
	{
		if (ally == Player.Instance && GameManager.Instance.IsAngryAnimal)
		{
			var sizeOfPackAbility = ally.GetAbility<SizeOfPackAbility>();
			if (sizeOfPackAbility != null)
				sizeOfPackAbility.spawned--;
		}

		if (ally != null)
			health.Death -= OnDeath;
	}

	public override void Act() {
		base.Act();

		if (!isAlly)
			return;

		// A lost target falls back to following the ally.
		if (pathFindAbility.target == null) 
		{
			pathFindAbility.SetTarget(this, ally.transform);
		}
		
		// targetReached stays true only while the ally is inside the trigger.
		if (!triggerCollider.collidedObjects.Contains(ally.gameObject)) 
		{
			pathFindAbility.targetReached = false;
		}

		if (enemies.Count > 0) 
		{
			float dist = Vector3.Distance(ally.transform.position, transform.position);
			if (dist > maxPlayerDistance) 
			{
				enemies.Clear();
				pathFindAbility.SetTarget(this, ally.transform);
			}

			// Dead enemies are pruned before attacking, so the attack runs only for living ones.
			enemies.RemoveAll(o => o.GetAbility<Health>().Value <= 0);
			if (enemies.Count > 0)
				attackAbility.Act();
		} else 
		{
			var targetAnimal = pathFindAbility.target.GetComponent<Animal>();
			var targetHealth = targetAnimal != null ? targetAnimal.GetAbility<Health>() : null;
			// && binds tighter than ||, so the scan runs when the ally is the target or the target
			// animal's health is exactly 0.
			if (pathFindAbility.target == ally.transform || targetAnimal != null && targetHealth != null && targetHealth.Value == 0) {
				bool foundAnyone = false;

				// Sweeps a sphere upward from the animal across allyDefenseMask; each match
				// retargets, so the last one in the hit array wins.
				var hits = Physics.SphereCastAll(animal.animalTransform.position, allyDefenseRadius, Vector3.up, allyDefenseRadius, allyDefenseMask);
				foreach (var item in hits) {
					var otherAnimal = item.collider.GetComponent<Animal>();
					if (otherAnimal != null) {
						var otherAgro = otherAnimal.GetAbility<AgressiveAbility>();
						var otherHealth = otherAnimal.GetAbility<Health>();
						
						if (otherAgro != null && otherAgro.activated && otherHealth != null && otherHealth.Value > 0f) {
							pathFindAbility.SetTarget(this, otherAnimal.transform);
							foundAnyone = true;
						}
					}
				}

				// With nothing found, it goes back to following the ally.
				if (!foundAnyone) {
					pathFindAbility.SetTarget(this, ally.transform);
				}
			}
		}
	}
	#region IItemChecker implementation
	public void CheckItem(GameObject item) {
		if (pathFindAbility.target == item.transform) 
		{
			pathFindAbility.targetReached = true;
		}

		var otherAnimal = item.GetComponent<Animal>();
		if (otherAnimal != null) {
			var otherAgro = otherAnimal.GetAbility<AgressiveAbility>();
			var otherHealth = otherAnimal.GetAbility<Health>();

			if (otherAgro != null && otherAgro.activated && otherHealth != null && otherHealth.Value > 0f) {
				enemies.Add(otherAgro);
			}
		}
	}

	public void UncheckItem(GameObject item) {
		if (pathFindAbility.target == item.transform) 
		{
			pathFindAbility.targetReached = false;
		}

		var otherAnimal = item.GetComponent<Animal>();
		if (otherAnimal != null) {
			var otherAgro = otherAnimal.GetAbility<AgressiveAbility>();
			if (otherAgro != null)
				enemies.Remove(otherAgro);
		}
	}

	#endregion

	public void SetAlly(Animal animal) {
		// The animal is cast to Bot for removal; the path finder may now use areas tagged "home".
		BotManager.Instance.RemoveBot(this.animal as Bot);

		if (pathFindAbility != null)
			pathFindAbility.SetTagAvailability("home", true);
		if (peacefulAbility != null)
			peacefulAbility.AddDeactivator(this);

		isAlly = true;
		ally = animal;
		this.animal.side = Animal.Side.Ally;

		pathFindAbility.SetTarget(this, ally.transform);

		// Adds itself to itemCheckers directly, so CheckItem and UncheckItem feed enemies from now
		// on.
		triggerCollider.itemCheckers.Add(this);

		if (ally == Player.Instance && GameManager.Instance.IsAngryAnimal)
		{
			RecordsCounter.Instance.allies++;
			RecordsCounter.Instance.spawnedAnimals++;
		}

		if (BecameAlly != null)
			BecameAlly(this);

		// Subscribed last; DeleteAlly removes it.
		health.Death += OnDeath;
	}

	public void DeleteAlly(Animal.Side newSide) 
	{
		if (peacefulAbility != null)
			peacefulAbility.RemoveDeactivator(this);

		triggerCollider.itemCheckers.Remove(this);


		isAlly = false;
		ally = null;
		animal.side = newSide;
		health.Death -= OnDeath;
	}
}
