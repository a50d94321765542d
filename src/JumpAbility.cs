/*
 * Jump: kept available by its own activator; each use spends 10 endurance, triggers the jump
 * animation and sets the rigidbody velocity to an up-and-forward vector scaled by a multiplier.
 */
using UnityEngine;

/// <summary>
/// Прыжок
/// </summary>
[UsesAnimation("jump", "", UsesAnimationAttribute.MoveType.All)]
[Prefix("Прыжок", "Лучше использовать LongJump (Затяжной прыжок), больше настроек", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(MoveAbility))]
public class JumpAbility : ActiveAbility
{
    public float jumpHeight = 5f; //Высота прыжка
    public float jumpLength = 3f; //Длина прыжка
    public float jumpMultiplier = 1f; //Множитель
    public float[] perLevelMultiplier; //Более точный множитель для игрока.

    private Rigidbody rb;
    private MoveAbility moveAbility;
    private Endurance endurance;

    public override void AbilityStart()
    {
        base.AbilityStart();
        endurance = this.GetAbility<Endurance>();
        moveAbility = this.GetAbility<MoveAbility>();
        rb = animal.GetComponent<Rigidbody>();
        AddActivator(this);
        // Called at start so the player's per-level multiplier is in place before the first jump.
        UpdateLevel();
    }

    public override void Act()
    {
        base.Act();
        endurance.Value -= 10f;
        animal.animators.ForEach(animator => animator.SetTrigger("jump"));
        // Example: height 5, length 3 and multiplier 1 give 5 up plus 3 along the facing
        // direction.
        rb.velocity = (Vector3.up * jumpHeight + animal.animalTransform.forward * jumpLength) * jumpMultiplier;
    }

    public override void UpdateLevel()
    {
        base.UpdateLevel();
        if (playerAbility && perLevelMultiplier != null && perLevelMultiplier.Length > 0)
        {
            // level indexes the array directly, so level 0 uses the first entry.
            jumpMultiplier = perLevelMultiplier[level];
        }
    }
}
