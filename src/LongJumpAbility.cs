/*
 * A long gliding jump run on the PassiveAbility refresh loop. While grounded the ability holds
 * itself as a deactivator; Act in that state launches the animal along the current flight angle
 * and speed and removes that self-deactivator, which activates it and starts the loop. While
 * active each Act adds gravity to the jump vector, moves the animal and drains endurance; landing,
 * running out of time or running out of endurance adds the self-deactivator back and ends the
 * flight. In flight the move abilities are deactivated, animators get the fly flag, and collisions
 * arrive through the animal's collision checkers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[UsesAnimation("jump", "", UsesAnimationAttribute.MoveType.All)]
[TargetRefresh(refreshType = RefreshMask.FixedUpdate)]
[Prefix("Затяжной прыжок", "Long Jump", PrefixAttribute.PrefixType.Show)]
public class LongJumpAbility : PassiveAbility
{
    public float maxJumpTime = 3f;
    public float collisionStayCoolDown = 1.5f;
    public List<MoveAbility> moveAbilities;
    public Button jumpButton;

    private Vector3 jumpVector;
    private Endurance endurance;
    private FlightSpeedAbility speed;
    private FlightDistanceAbility distance;
    private FatigueAbility fatigue;
    private FlightVectorAbility vector;
    private float jumpedTime;

    public override void AbilityAwake()
    {
        // Cleared before the base awake so switching state never hides this object; Act must still
        // be callable while the ability is inactive.
        disableAbilityItself = false;
        base.AbilityAwake();
    }

    public override void AbilityStart()
    {
        // Added before base.AbilityStart so the ability starts out grounded.
        AddDeactivator(this);
        moveAbilities = this.GetAbilities<MoveAbility>();
        endurance = this.GetAbility<Endurance>();
        speed = this.GetAbility<FlightSpeedAbility>();
        distance = this.GetAbility<FlightDistanceAbility>();
        fatigue = this.GetAbility<FatigueAbility>();
        vector = this.GetAbility<FlightVectorAbility>();
        base.AbilityStart();
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        foreach (var item in moveAbilities)
        {
            item.AddDeactivator(this);
        }
        foreach (var item in animal.animators)
        {
            item.SetBool("fly", true);
            item.SetTrigger("jump");
        }
        if (!animal.collisionCheckers.Contains(this))
        {
            animal.collisionCheckers.Add(this);
        }
        jumpedTime = Time.time;
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        foreach (var item in moveAbilities)
        {
            item.RemoveDeactivator(this);
        }
        // If some other deactivator turned flight off, the self-deactivator is put back as well,
        // so removing that other one later leaves the animal grounded instead of resuming flight.
        if (deactivators.Exists(o => o != this))
        {
            AddDeactivator(this);
        }
        animal.collisionCheckers.Remove(this);
        foreach (var item in animal.animators)
        {
            item.SetBool("fly", false);
            item.transform.localRotation = Quaternion.identity;
        }
    }

    protected override void UpdateState()
    {
        base.UpdateState();
        if (jumpButton != null)
        {
            // The jump button shows only when the self-deactivator is the sole one, meaning
            // grounded and free to take off.
            jumpButton.gameObject.SetActive(deactivators.Count == 1 && deactivators[0] == this);
        }
    }

    public override void Act()
    {
        if (active)
        {
            JumpAct();
        }
        else if (endurance == null || endurance.Value >= fatigue.currentFatigue * refreshTime)
        {
            // The angle in degrees becomes a direction in the animal's local Y-Z plane: 30 degrees
            // gives (0, 0.5, about 0.866), then scaled by the current speed.
            var vct = new Vector3(0f, Mathf.Sin(vector.currentVector * Mathf.Deg2Rad), Mathf.Cos(vector.currentVector * Mathf.Deg2Rad));
            jumpVector = vct * speed.currentSpeed;
            if (animal.cc != null)
            {
                // With a CharacterController, collision detection and gravity are turned off and
                // the first step is moved at once.
                animal.cc.detectCollisions = false;
                animal.useGravity = false;
                animal.cc.Move(animal.animalTransform.TransformDirection(jumpVector) * refreshTime);
            }
            else
            {
                animal.rb.velocity = animal.animalTransform.TransformDirection(jumpVector);
            }
            RemoveDeactivator(this);
        }
    }

    public override void AnimalOnCollisionEnter(Collision col)
    {
        // Looking at a point ahead along the forward direction passed through XZ() levels the
        // animal's facing after flight.
        animal.animalTransform.LookAt(animal.animalTransform.forward.XZ() + animal.animalTransform.position);
        animal.useGravity = true;
        if (animal.cc != null)
        {
            animal.cc.detectCollisions = true;
        }
        AddDeactivator(this);
    }

    public override void AnimalOnControllerColliderHit(ControllerColliderHit hit)
    {
        // Hits against another CharacterController do not end the flight.
        if (hit.gameObject.GetComponent<CharacterController>() == null)
        {
            animal.animalTransform.LookAt(animal.animalTransform.forward.XZ() + animal.animalTransform.position);
            animal.useGravity = true;
            if (animal.cc != null)
            {
                animal.cc.detectCollisions = true;
            }
            AddDeactivator(this);
        }
    }

    public override void AnimalOnCollisionStay(Collision col)
    {
        // Resting contact ends the flight only once collisionStayCoolDown has passed since
        // take-off, so contact at launch does not cancel it.
        if (jumpedTime + collisionStayCoolDown <= Time.time)
        {
            AnimalOnCollisionEnter(col);
        }
    }

    private void JumpAct()
    {
        // Gravity is added in local space before transforming; e.g. refreshTime 0.02 with gravity
        // (0, -9.81, 0) lowers the y part by about 0.196 per step.
        jumpVector += refreshTime * Physics.gravity; // Гравитация

        var vct = animal.animalTransform.TransformDirection(jumpVector);
        if (animal.cc != null)
        {
            animal.cc.Move(vct * refreshTime);
        }
        else
        {
            animal.rb.velocity = vct;
        }

        // Flight is forced to end after maxJumpTime seconds, or when the endurance is spent; it
        // then comes down as a landing does.
        if (jumpedTime + maxJumpTime < Time.time) AnimalOnCollisionEnter(null);

        if (endurance != null)
        {
            endurance.Value -= fatigue.currentFatigue * refreshTime;
            if (endurance.Value <= 0)
            {
                // After landing on exhausted endurance, a wall-moving animal is also made to fall
                // off.
                AnimalOnCollisionEnter(null);
                WallMoveAbility wallMoveAbility = this.GetAbility<WallMoveAbility>();
                if (wallMoveAbility != null)
                {
                    wallMoveAbility.FallOff();
                }
            }
        }
    }
}
