/*
 * Spawns pack allies from a charged stat. When the spawn stat is full and the pack has room, the
 * ability activates. Acting empties the stat and drops a spawner at the animal. Standing in that
 * spawner's trigger fills its progress. At full progress it creates spawnCount allies around it,
 * sets their health and damage from the ally level abilities, and destroys the spawner. Leaving
 * the trigger resets its progress.
 */
using UnityEngine;

[Prefix("Спаун союзников", "Только для AngryAnimals")]
[RequiredAbility(typeof(AllyAttackAbility), typeof(AllyHealthAbility), typeof(SizeOfPackAbility), typeof(SpawnAllies))]
public class SpawnAlliesAbility : ActiveAbility
{
	public float spawnRadius = 1.5f;
	public AlliesSpawner spawnerPrefab;
	public Bot allyPrefab;

	private SpawnAllies spawnStat;
	private AllyAttackAbility allyAttackAbility;
	private AllyHealthAbility allyHealthAbility;
	private SizeOfPackAbility sizeOfPackAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		spawnStat = GetAbility<SpawnAllies>();
		// Registering as a collision checker is what delivers the trigger stay and exit calls
		// below.
		animal.collisionCheckers.Add(this);

		allyAttackAbility = GetAbility<AllyAttackAbility>();
		allyHealthAbility = GetAbility<AllyHealthAbility>();
		sizeOfPackAbility = GetAbility<SizeOfPackAbility>();
	}

	protected override void Update()
	{
		base.Update();

		// This is re-evaluated every frame, so the ability becomes unusable the moment the pack is
		// full or the stat drops.
		if (spawnStat.Value == spawnStat.maxValue && sizeOfPackAbility.spawned < sizeOfPackAbility.MaxAllies)
		{
			AddActivator(this);
		}
		else
		{
			RemoveActivator(this);
		}
	}

	public override void Act()
	{
		base.Act();
		spawnStat.Value = 0;
		AlliesSpawner spawner = Instantiate(spawnerPrefab, animal.animalTransform.position, animal.animalTransform.rotation);
		spawner.spawnCount = 1;
		spawner.parentAnimal = animal;

		UIController.Instance.ResetProgressBar(buttonSprite, 0);
	}

	public override void AnimalOnTriggerStay(Collider col)
	{
		AlliesSpawner spawner = col.GetComponent<AlliesSpawner>();
		if (spawner != null && spawner.parentAnimal == animal && sizeOfPackAbility.spawned < sizeOfPackAbility.MaxAllies)
		{
			// Progress grows 0.1 per second, so about 10 seconds of staying inside completes a
			// spawner.
			spawner.currentProgress += Time.deltaTime * 0.1f;
			UIController.Instance.ShowProgress(buttonSprite, spawner.currentProgress, 3);

			if (spawner.currentProgress >= 1)
			{
				spawner.currentProgress = 0;
				for (int i = 0; i < spawner.spawnCount; i++)
				{
					// Picks a point on a circle of radius spawnRadius around the spawner, shifted
					// by 0.5 on every axis. If the random XZ is zero, normalizing it gives no
					// offset.
					Vector3 randomPosition = spawner.transform.position + Random.insideUnitSphere.XZ().normalized * spawnRadius + Vector3.one / 2f;
					Bot spawned = Instantiate(allyPrefab, randomPosition, Quaternion.identity);
					AllyAbility allyAbility = spawned.GetAbility<AllyAbility>();
					allyAbility.SetAlly(this.animal);

					sizeOfPackAbility.spawned++;

					// The stat scales linearly with level: base 50 with bonus 10 at level 2 gives
					// 70.
					allyAbility.GetAbility<Health>().maxValue = allyHealthAbility.baseHealth + allyHealthAbility.perLevelBonus * allyHealthAbility.level;
					allyAbility.GetAbility<AttackAbility>().damage = allyAttackAbility.baseAttack + allyAttackAbility.perLevelBonus * allyAttackAbility.level;
				}
				Destroy(spawner.gameObject);
			}
		}
	}

	public override void AnimalOnTriggerExit(Collider col)
	{
		AlliesSpawner spawner = col.GetComponent<AlliesSpawner>();
		if (spawner != null && spawner.parentAnimal == animal)
		{
			spawner.currentProgress = 0;
			UIController.Instance.ShowProgress(buttonSprite, spawner.currentProgress, 3);
		}
	}
}
