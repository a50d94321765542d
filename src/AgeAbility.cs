/*
 * Applies one growth stage from ages to the animal: its scale, which other abilities it holds off,
 * a stats multiplier and an optional material that overrides every customization. Set(Age) does
 * the work, and both Set() and Grow() reach it through the selected index. Grow steps that index
 * forward and wraps to the first stage. currentAge keeps the stage last applied, so the next call
 * can release the deactivations that stage added. AgeChanged fires on every Set; Grew fires only
 * after Grow.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

[Prefix("Рост", "Grow", PrefixAttribute.PrefixType.Show)]
public class AgeAbility : CustomizeAbillity
{
    public Action<AgeAbility> Grew;
    public Action<AgeAbility> AgeChanged;

    public List<Age> ages;

    public Age currentAge;

    GameObject growUpParticles;

    public override void AbilityAwake()
    {
        base.AbilityAwake();
        // totalObjects is the wrap limit Grow uses, so ages must be filled in before awake.
        totalObjects = ages.Count;
    }

    public void Set(Age age)
    {
        // IndexOf gives -1 for an age that is not in ages, and selected then holds that value.
        selected = ages.IndexOf(age);
        
        animal.animalTransform.localScale = Vector3.one * age.Scale;

        List<Ability> abilitiesToDeactivate = new List<Ability>();
        foreach (string abilityType in age.AbilitiesTypesToDeactivate)
        {
            // Entries are type names resolved with Type.GetType, and abilities the animal does not
            // have are skipped.
            Type type = Type.GetType(abilityType);
            Ability foundAbility = animal.GetAbility(type);
            if (foundAbility != null)
                abilitiesToDeactivate.Add(foundAbility);
        }

        List<ActiveAbility> abilitiesToActivate = new List<ActiveAbility>();
        foreach (string abilityType in age.AbilitiesTypesToActivate)
        {
            Type type = Type.GetType(abilityType);
            // The as-cast keeps only ActiveAbility instances; a matching ability of another kind
            // is dropped.
            ActiveAbility foundAbility = animal.GetAbility(type) as ActiveAbility;
            if (foundAbility != null)
                abilitiesToActivate.Add(foundAbility);
        }

        // Releases the old stage's deactivations except those the new stage also lists. Example:
        // old {A,B}, new {B,C}: only A is released here, then B and C get AddDeactivator below.
        if (currentAge != null)
        {
            List<Ability> prevAbilitiesToDeactivate = new List<Ability>();
            foreach (string abilityType in currentAge.AbilitiesTypesToDeactivate)
            {
                Type type = Type.GetType(abilityType);
                Ability foundAbility = animal.GetAbility(type);
                if (foundAbility != null)
                    prevAbilitiesToDeactivate.Add(foundAbility);
            }

            foreach (Ability ability in abilitiesToDeactivate)
                prevAbilitiesToDeactivate.Remove(ability);

            foreach (Ability ability in prevAbilitiesToDeactivate)
                ability.RemoveDeactivator(this);
        }

        foreach (Ability ability in abilitiesToDeactivate)
            ability.AddDeactivator(this);

        ApplyStatsMultiplier(age.StatsMultiplier);

        List<CustomizeAbillity> customizeAbilities = GetAbilities<CustomizeAbillity>();

        // A unique material deactivates every other customize ability, so none of them reapplies
        // its own look. The material goes to the renderers listed by CustomizeMaterialAbility, or
        // to every mesh and skinned mesh renderer under the animal when there are no such
        // abilities or they list no renderers.
        if (age.UniqueMaterial != null)
        {
            foreach (var item in customizeAbilities)
                if (item != this)
                    item.AddDeactivator(this);

            var foundAbilities = GetAbilities<CustomizeMaterialAbility>();
            var renderersCount = 0;

            if (foundAbilities.Count > 0)
            {
                foreach (var ability in foundAbilities)
                {
                    renderersCount += ability.renderers.Length;

                    foreach (var render in ability.renderers)
                    {
                        render.sharedMaterial = age.UniqueMaterial;
                    }
                }
            }

            if (foundAbilities.Count == 0 || renderersCount == 0)
            {
                var allRenderers = animal.GetComponentsInChildren<Renderer>().Where(o => o is MeshRenderer || o is SkinnedMeshRenderer);
                
                foreach (var rend in allRenderers)
                {
                    rend.sharedMaterial = age.UniqueMaterial;
                }
            }
        }
        else
        {
            // Without a unique material, other customize abilities are released and SetCustom
            // restores their chosen look.
            foreach (var ability in customizeAbilities)
            {
                if (ability != this)
                {
                    ability.RemoveDeactivator(this);
                    ability.SetCustom();
                }
            }
        }

        // Assigned only after the diff above, which reads the previous stage.
        currentAge = age;

        if (AgeChanged != null)
            AgeChanged(this);
    }

    protected override void Set()
    {
        var age = ages[selected];

        Set(age);
    }

    public void Grow()
    {
        // Wraps around: with 3 ages, selected 2 becomes 3, which is not below 3, so it resets to
        // 0.
        selected++;
        if (selected >= totalObjects)
        {
            selected = 0;
        }

        Set();

        if (playerAbility) 
        {
            Mission.Progress(TaskType.GrowUp, 1);
        }
        // A destroyed Unity object compares equal to null, so a new effect can spawn once the last
        // one is gone. An instance without a ParticleSystem is never destroyed here and keeps that
        // check from passing.
        if (growUpParticles == null && GamePrefabs.Prefabs.childGrowUpParticles != null) 
        {
            growUpParticles = Instantiate(GamePrefabs.Prefabs.childGrowUpParticles, animal.animalTransform.position, GamePrefabs.Prefabs.childGrowUpParticles.transform.rotation);

            var comp = growUpParticles.GetComponent<ParticleSystem>();
            if (comp != null)
                Destroy(growUpParticles, comp.main.duration);
        }

        if (Grew != null)
            Grew(this);
    }

    /// <summary>
    /// Uses one multiplier for damage, move speed and max health. Move abilities get it only if
    /// already initialized, and it is keyed by this ability.
    /// </summary>
    protected void ApplyStatsMultiplier(float multiplier)
    {
        AttackAbility attackAbility = GetAbility<AttackAbility>();
        if (attackAbility != null)
            attackAbility.damageMultiplier = multiplier;

        List<BaseMoveAbility> abilities = GetAbilities<BaseMoveAbility>();
        foreach (var item in abilities)
        {
            if (item.initialized)
                item.AddMultiplier(this, multiplier);
        }

        Health healthAbility = GetAbility<Health>();
        if (healthAbility != null)
            healthAbility.maxValueMultiplier = multiplier;
    }
}
