/*
 * Makes a bot chase the player once the player comes within agressiveRadius, and give up when the
 * player is beyond letItGoRadius from the spot where the chase began. While chasing, the ability
 * is an item checker on the trigger collider, so animals of another side that enter it and are
 * alive go into otherAnimals. While any are tracked, every move ability is held off and the attack
 * runs each Act. Taking damage from another ability turns the bot toward that attacker. Death
 * events from tracked animals prune the list and send the bot back after the player.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Prefix("Агрессивный", "Agressive", PrefixAttribute.PrefixType.Show)]
[TargetRefresh(preferredRefresh = RefreshType.TimedDelay, refreshType = RefreshMask.UpdateOrTimer, refreshMin = 0.5f, refreshMax = 5f, refreshTime = 2f)]
[RequiredAbility(typeof(PeacefulAbility), typeof(PathFindAbility), typeof(AttackAbility))]
public class AgressiveAbility : PassiveAbility, IItemChecker {
	public PlayerTriggerCollider triggerCollider;

	public float agressiveRadius = 20f;
	/// <summary>
	/// Squared radii are compared with sqrMagnitude to avoid a square root, e.g. 20 becomes 400.
	/// </summary>
	private float agressiveRadiusSquared;
	public float letItGoRadius = 30f;
	private float letItGoRadiusSquared;

	private Transform player;
	private PeacefulAbility peaceful;
	private PathFindAbility pathFinder;
	private AttackAbility attackAbility;
	private Health health;
	private List<MoveAbility> moves;

	public bool activated;
	private Vector3 agressiveStartPos;

	private List<Animal> otherAnimals;
	public override void AbilityStart() {
		base.AbilityStart();
		if (triggerCollider == null) triggerCollider = animal.GetComponentInChildren<PlayerTriggerCollider>();

		agressiveRadiusSquared = agressiveRadius * agressiveRadius;
		letItGoRadiusSquared = letItGoRadius * letItGoRadius;

		otherAnimals = new List<Animal>();

		// Needs Player.Instance and a PlayerTriggerCollider on the animal or a child.
		player = Player.Instance.transform;
		peaceful = GetAbility<PeacefulAbility>();
		pathFinder = GetAbility<PathFindAbility>();
		attackAbility = GetAbility<AttackAbility>();
		moves = GetAbilities<MoveAbility>();
		health = GetAbility<Health>();

		if (health != null)
			health.Damaged += OnDamaged;

		pathFinder.needToLookAtTarget = true;
	}
	void OnDamaged(UnityEngine.Object source, Health health, string message) {
		// Hits taken while inactive are ignored; only damage from an Ability source leads to
		// retargeting.
		if (!active) return;

		var otherAbility = source as Ability;
		if (otherAbility != null) {
			pathFinder.SetTarget(this, otherAbility.animal.animalTransform);

			var otherAnimal = otherAbility.animal;
			if (otherAnimal != null && otherAnimal.side != animal.side && !otherAnimals.Contains(otherAnimal)) {
				var otherHealth = otherAnimal.GetAbility<Health>();
				if (otherHealth != null && otherHealth.Value > 0f) {
					otherAnimals.Add(otherAnimal);
					// Removing the handler before adding it keeps a single subscription per
					// opponent.
					otherHealth.Death -= RecheckAnimals;
					otherHealth.Death += RecheckAnimals;
				}
			}
		}
	}
	public override void Act() {
		base.Act();

		if (!activated) {
			float dist = (animal.animalTransform.position - player.position).sqrMagnitude;
			if (dist < agressiveRadiusSquared) {
				activated = true;
				agressiveStartPos = animal.animalTransform.position;
				if (peaceful != null)
					peaceful.AddDeactivator(this);

				pathFinder.SetTarget(this, player);

				triggerCollider.AddItemChecker(this);
			}
		} else {
			// Measured from the chase start, not from the animal. With a radius of 30, a player 31
			// units from that start is let go even if the bot is right beside them.
			float dist = (agressiveStartPos - player.position).sqrMagnitude;
			if (dist > letItGoRadiusSquared) {
				activated = false;
				if (peaceful != null)
					peaceful.RemoveDeactivator(this);
				// Targeting its own transform stops the pursuit.
				pathFinder.SetTarget(this, animal.animalTransform);

				triggerCollider.RemoveItemChecker(this);
			}
		}

		// A tracked opponent halts movement so the bot stands and attacks; the deactivators are
		// removed on any Act with none tracked or once the chase ends.
		if (activated && otherAnimals.Count > 0) 
		{
			moves.ForEach(move => move.AddDeactivator(this));
			attackAbility.Act();
		} else 
		{
			moves.ForEach(move => move.RemoveDeactivator(this));
		}
	}
	/// <summary>
	/// Drops destroyed or dead opponents. With none left during a chase, it returns to the player.
	/// </summary>
	private void RecheckAnimals(Health health, string source) {
		otherAnimals.RemoveAll(o => o == null || o.GetAbility<Health>().Value <= 0f);

		if (activated && otherAnimals.Count == 0) {
			// Cleared so the path finder moves toward the player again.
			pathFinder.targetReached = false;
			pathFinder.SetTarget(this, player);
		}
	}
	protected override void OnActivate() {
		base.OnActivate();
        // Re-reads what is already inside the trigger, which would not raise new enter events.
        triggerCollider.RecheckItems();
	}
	#region IItemChecker implementation
	public void CheckItem(GameObject item) {
		// The current target being inside the trigger counts as reached.
		if (item.transform == pathFinder.target) 
		{
			pathFinder.targetReached = true;
		}

		var otherAnimal = item.GetComponent<Animal>();
		if (otherAnimal != null && otherAnimal.side != animal.side && !otherAnimals.Contains(otherAnimal)) {
			var otherHealth = otherAnimal.GetAbility<Health>();
			if (otherHealth != null && otherHealth.Value > 0f) {
				otherAnimals.Add(otherAnimal);
				otherHealth.Death -= RecheckAnimals;
				otherHealth.Death += RecheckAnimals;
			}
		}
	}

	public void UncheckItem(GameObject item) {
		if (item.transform == pathFinder.target)
		{
			pathFinder.targetReached = false;
		}

		var otherAnimal = item.GetComponent<Animal>();
		if (otherAnimal != null) {
			otherAnimals.Remove(otherAnimal);
		}
	}

	#endregion
}
