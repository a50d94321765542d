/*
 * Lets an animal break objects that have a Breakeable component, in two ways. When the attack
 * ability's Attack event fires, everything in the attack trigger is broken with force scaled by
 * the attack damage. While a long jump or fly ability is active, anything the animal collides with
 * is broken with damage 1. The collision handlers are only called if AbilityStart added this
 * ability to the animal's collision checkers.
 */
using UnityEngine;

[Prefix("Разрушение", "Smash. Вроде как только для AngryAnimals, но не обязательно", PrefixAttribute.PrefixType.Show)]
public class BreakAbility : Ability {
  AttackAbility attackAbility;
  LongJumpAbility longJump;
  FlyAbility flyAbility;
  public bool breakOnAttack = true;

  public override void AbilityStart() {
    attackAbility = GetAbility<AttackAbility>();

    if (breakOnAttack && attackAbility != null) {
      attackAbility.Attack += OnAttack;
    }

    flyAbility = GetAbility<FlyAbility>();

    longJump = GetAbility<LongJumpAbility>();

    // The ability registers for collision callbacks only when one of these abilities exists,
    // because both handlers need one of them to be active.
    if (longJump != null || flyAbility != null) {
      animal.collisionCheckers.Add(this);
    }
  }

  protected override void OnActivate() {
    base.OnActivate();

    if (breakOnAttack && attackAbility != null) {
      attackAbility.Attack += OnAttack;
    }
  }

  protected override void OnDeactivate() {
    base.OnDeactivate();

    if (breakOnAttack && attackAbility != null && attackAbility.Attack != null) {
      attackAbility.Attack -= OnAttack;
    }
  }

  void OnAttack() {
    var objIn = attackAbility.trigger.collidedObjects;

    foreach (var obj in objIn) {
      if (obj == null) continue;

      var breakech = obj.GetComponent<Breakeable>();
      if (breakech != null) {
        // The force points along the animal's facing and its length equals the damage, so damage 3
        // gives a forward force of magnitude 3.
        breakech.Break(animal.animalTransform.forward * attackAbility.damage, attackAbility.damage);
      }
    }
  }

  public override void AnimalOnCollisionEnter(Collision col) {
    if ((longJump != null && longJump.active) || (flyAbility != null && flyAbility.active)) {
      var breakeable = col.gameObject.GetComponent<Breakeable>();

      if (breakeable != null) {
        breakeable.Break(col.relativeVelocity, 1f);
      }
    }
  }

  public override void AnimalOnControllerColliderHit(ControllerColliderHit hit) {
    if ((longJump != null && longJump.active) || (flyAbility != null && flyAbility.active)) {
      var breakeable = hit.gameObject.GetComponent<Breakeable>();

      if (breakeable != null) {
        // A controller hit has no relative velocity, so its move direction is passed as the force
        // instead.
        breakeable.Break(hit.moveDirection, 1f);
      }
    }
  }
}
