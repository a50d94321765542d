/*
 * Howl: each use sets the button cooldown multiplier from the level, makes movement wait 3
 * seconds, triggers the howl animation on every animator and adds to the endurance value.
 */
using UnityEngine;

[UsesAnimation("howl", "", UsesAnimationAttribute.MoveType.All)]
[Prefix("Вой", "Howl", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Endurance))]
public class HowlAbility : ActiveAbility
{
    private Endurance endurance;
    private MoveAbility move;

    public override void AbilityStart()
    {
        base.AbilityStart();
        endurance = this.GetAbility<Endurance>();
        move = this.GetAbility<MoveAbility>();
        // Its own activator keeps the howl available whenever it has no deactivators.
        AddActivator(this);
    }

    public override void Act()
    {
        base.Act();
        // Example: level 0 gives 1, level 4 gives 40/60, about 0.67, and level 12 gives 0.
        buttonCoolDown.CD_multiplier = (60f - 5f * level) / 60f;
        move.delay = 3f;
        animal.animators.ForEach(animator => animator.SetTrigger("howl"));
        endurance.Value += float.PositiveInfinity;
    }
}
