/*
 * Spawns a random blood particle whenever the animal's health takes non-poison damage, and removes
 * it after 5 seconds. When the global blood setting is off, the ability deactivates itself and
 * never looks up health. Activation and deactivation add and remove the damage handler.
 */
using UnityEngine;

[Prefix("Всплески крови")]
[RequiredAbility(typeof(Health))]
public class SplashBloodAbility : Ability
{
	public bool bloodOnAbilityPosition;

	private Health health;

	public override void AbilityStart()
	{
		if (GamePrefabs.Prefabs.useBlood)
		{
			// OnActivate subscribes OnDamage once health is known.
			health = GetAbility<Health>();
		}
		else
		{
			// Health stays null in this branch, so OnActivate subscribes nothing.
			AddDeactivator(this);
		}
		base.AbilityStart();
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		if (health != null)
		{
			health.Damaged += OnDamage;
		}
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		if (health != null)
		{
			health.Damaged -= OnDamage;
		}
	}

	public void OnDamage(Object source, Health health, string message)
	{
		// Damage tagged "Poisoned", as PoisonAttack applies it, produces no blood.
		if (!message.Equals("Poisoned"))
		{
			GameObject blood;
			// The particle spawns either at this ability's transform or at the animal's root
			// position.
			if (bloodOnAbilityPosition)
			{
				blood = Instantiate(GamePrefabs.Prefabs.bloodParticles.RandomItem(), transform.position, animal.animalTransform.rotation);
			}
			else
			{
				blood = Instantiate(GamePrefabs.Prefabs.bloodParticles.RandomItem(), animal.animalTransform.position, animal.animalTransform.rotation);
			}

			Destroy(blood, 5);
		}
	}
}
