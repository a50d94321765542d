using UnityEngine;

/// <summary>
/// Hits every living animal of another side inside the trigger.
/// </summary>
public class AttackAbility : ActiveAbility
{
	public float damage = 10f;
	/// <summary>
	/// Set by the age stage.
	/// </summary>
	public float damageMultiplier = 1f;
	public PlayerTriggerCollider trigger;

	/// <summary>
	/// Raised after each attack.
	/// </summary>
	public System.Action Attack;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// Its own activator keeps the attack available whenever nothing deactivates it.
		AddActivator(this);
	}

	public override void Act()
	{
		if (!active)
		{
			return;
		}
		base.Act();
		var objects = trigger.collidedObjects;
		for (int i = 0; i < objects.Count; i++)
		{
			// Destroyed objects stay in the list until the trigger prunes them.
			if (objects[i] == null)
			{
				continue;
			}
			var other = objects[i].GetComponent<Animal>();
			if (other != null && other.side != animal.side)
			{
				var health = other.GetAbility<Health>();
				if (health != null && health.Value > 0f)
				{
					health.ApplyDamage(this, "attack", damage * damageMultiplier);
				}
			}
		}
		if (Attack != null)
		{
			Attack();
		}
	}
}
