/*
 * Turns enemy animals seen by the predator's trigger into edible food. It subscribes once to each
 * enemy's death, or handles an already-dead one at once. On death it adds a Food component sized
 * by corpse type if none exists, then hands the corpse to the eat ability when it is already in
 * the eat trigger.
 */
using UnityEngine;

[Prefix("Хищник", "Predator")]
[RequiredAbility(typeof(EatAbility))]
public class PredatorAbility : Ability, IItemChecker
{
	public PlayerTriggerCollider triggerCollider;
	
	public bool playerCanMoveAnimals;

	private EatAbility eatAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		eatAbility = animal.GetAbility<EatAbility>();
		triggerCollider.itemCheckers.Add(this);
	}

	public void CheckItem(GameObject item)
	{
		// Searches the children, including inactive ones, so colliders on child objects still
		// resolve to their animal.
		Animal animal = item.GetComponentInChildren<Animal>(includeInactive: true);
		if (animal != null && animal.enabled && animal.side != this.animal.side)
		{
			Health health = animal.GetAbility<Health>();
			if (health != null)
			{
				if (animal.GetAbility<CarAbility>() != null)
				{
					return;
				}

				// A corpse that is already dead gets no Death event, so it is converted and
				// offered to the eat ability immediately.
				if (health.Value == 0)
				{
					OnOtherAnimalDies(health, null);
					eatAbility.CheckItem(item);
					return;
				}

				// Unsubscribing first keeps repeated trigger entries by the same animal from
				// stacking handlers.
				health.Death -= OnOtherAnimalDies;
				health.Death += OnOtherAnimalDies;
			}
		}
	}

	public void UncheckItem(GameObject item)
	{

	}

	private void OnOtherAnimalDies(Health health, string source)
	{
		GameObject foodGO = health.animal.gameObject;
		Food food = foodGO.GetComponent<Food>();

		// An existing Food is reused, so a corpse gets at most one Food component from this code.
		if (food == null)
		{
			food = foodGO.AddComponent<Food>();
			food.size = health.animal.size;
			if (health.grabPosition != null)
			{
				food.grabPosition = health.grabPosition;
			}

			// Restore values scale with corpse size: Small 15/20, Medium 30/40, Large 45/60 for
			// health/satiety.
			switch (health.corpseType)
			{
				case CorpseType.Small:
					food.healthRestore = 15;
					food.satietyRestore = 20;
					break;
				
				case CorpseType.Medium:
					food.healthRestore = 30;
					food.satietyRestore = 40;
					break;
				
				case CorpseType.Large:
					food.healthRestore = 45;
					food.satietyRestore = 60;
					break;
			}
		}

		if (eatAbility.trigger.collidedObjects.Contains(foodGO))
		{
			eatAbility.CheckItem(foodGO);
		}
	}
}
