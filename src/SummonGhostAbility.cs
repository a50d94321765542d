/*
 * Keeps an allied ghost bot only while the owner's age equals childPlayerAge. AbilityStart
 * subscribes ChangePlayerAge to the owner's AgeChanged event and calls it once, and the handler
 * either spawns the ghost through SpawnGhost or detaches and destroys it.
 */
using System.Linq;
using UnityEngine;

[RequiredAbility(typeof(AgeAbility))]
[Prefix("Призывание союзника-призрака", "Summon ghost. Для возраста 'ребенок'", PrefixAttribute.PrefixType.Show)]
public class SummonGhostAbility : Ability
{
    public Age allyGhostAge;
    private AllyAbility ghost;
    private AgeAbility playerAge;
    public Age childPlayerAge;

    public override void AbilityStart()
    {
        base.AbilityStart();
        playerAge = GetAbility<AgeAbility>();
        if (playerAge)
        {
            playerAge.AgeChanged += ChangePlayerAge;
            // Called once directly so that the age already set at start is handled too.
            ChangePlayerAge(playerAge);
        }
    }

    private void ChangePlayerAge(AgeAbility age)
    {
        if (playerAge.currentAge == childPlayerAge)
        {
            if (ghost == null) SpawnGhost();
            // Also runs right after a successful spawn.
            if (ghost != null) ghost.gameObject.SetActive(true);
        }
        else
        {
            if (ghost != null)
            {
                ghost.DeleteAlly(Animal.Side.Ally);
                Destroy(ghost.animal.gameObject);
                // Clearing the reference lets a later return to childPlayerAge spawn a new ghost.
                ghost = null;
            }
        }
    }

    private void SpawnGhost()
    {
        Bot prefab = GamePrefabs.Prefabs.allies
            .Where(o => o.GetComponentInChildren<AgeAbility>() != null)
            .ToArray().RandomItem();

        if (prefab != null)
        {
            var bot = Instantiate(prefab, animal.animalTransform.position.RandomizeXZ(1f, 2f), Quaternion.identity);
            ghost = bot.GetAbility<AllyAbility>();
            ghost.SetAlly(animal);
            AgeAbility age = bot.GetAbility<AgeAbility>();
            age.Set(allyGhostAge);
        }
        else
            Debug.LogError("Не найден союзник с поддержкой возраста!");
    }
}
