/*
 * Base for frame-by-frame movement. Each Act, called from the PassiveAbility refresh loop, fills
 * moveDirection from the player's joystick or from bot logic, then calls the subclass's Move and
 * passes moveDirection to every animator. A speed multiplier is kept as the product of per-source
 * factors, so several effects can change speed independently. Update measures the animal's speed
 * from its position change and uses it to switch between a looping move sound and a looping idle
 * sound, and deactivation pauses both.
 */
using System.Collections.Generic;
using UnityEngine;

[TargetRefresh(refreshType = RefreshMask.FixedUpdate)]
public abstract class BaseMoveAbility : PassiveAbility
{
    #region Editor Fields

    [Header("Base Move")]
    public Vector3 moveDirection;
    public AudioClip moveSound;
    public AudioClip idleSound;
    public float moveSpeed = 1f;
    public float rotateSpeed = 90f;
    #endregion

    #region Properties

    public float speedMultiplier { get; private set; }

    #endregion
    #region Fields

    private Audio moveSoundAudio;
    private Audio idleSoundAudio;
    private float velocity;
    private Vector3 lastPosition;
    /// <summary>
    /// Чтобы при запуске не искать заново.
    /// </summary>
    protected PathFindAbility pathFindAbility;
    protected Dictionary<Object, float> multipliersDictionary;

    #region Caching

    /// <summary>
    /// Assigned from base.transform in AbilityAwake; inside this class the field hides the
    /// inherited transform property.
    /// </summary>
    private Transform transform;

    #endregion

    #endregion

    /// <summary>
    /// Делает составляющие moveDirection -1>1 из 0>255
    /// </summary>
    protected abstract void CastPlayerJoystick();
    /// <summary>
    /// Делает составляющие moveDirection
    /// </summary>
    protected abstract void CastBotMovement();
    /// <summary>
    /// Двигает животину.
    /// </summary>
    protected abstract void Move();

    public override void AbilityAwake()
    {
        transform = base.transform;
        base.AbilityAwake();
        multipliersDictionary = new Dictionary<Object, float> ();
        speedMultiplier = 1f;
        if (!playerAbility)
        {
            // Only bots look up a path finder; for the player this stays null.
            pathFindAbility = this.GetAbility<PathFindAbility>();
        }
    }

    public void AddMultiplier(Object source, float multiplier)
    {
        // A source that is already present has its factor replaced, not stacked, and the product
        // is rebuilt from scratch. Example: 0.5 from one source and 2 from another give 1; setting
        // the first to 0.5 again still gives 1. Setting a source to 1 makes it neutral.
        if (multipliersDictionary.ContainsKey(source))
        {
            multipliersDictionary[source] = multiplier;
        }
        else
        {
            multipliersDictionary.Add(source, multiplier);
        }
        speedMultiplier = 1f;
        foreach (var item in multipliersDictionary)
        {
            speedMultiplier *= item.Value;
        }
    }

    public override void Act()
    {
        base.Act();
        if (playerAbility)
        {
            CastPlayerJoystick();
        }
        else
        {
            CastBotMovement();
        }
        Move();
        UpdateAnimator();
    }

    protected virtual void UpdateAnimator()
    {
        foreach (var item in animal.animators)
        {
            // While turning (|x| above 0.3) the stored value is lowered by 0.3 before smoothing
            // toward z and raised by 0.3 after. Example: stored 0.5, x 0.6, z 0, Time.deltaTime*12
            // = 0.2: Lerp(0.2, 0, 0.2) = 0.16, written back as 0.46.
            var moveForward = Mathf.Lerp(item.GetFloat("moveForward") - (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0), moveDirection.z, Time.deltaTime * 12f);
            var realMoveForward = moveForward + (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0);
            // Values within 0.05 of zero snap to zero so the smoothing settles exactly at rest.
            if (realMoveForward > -0.05 && realMoveForward < 0.05)
            {
                realMoveForward = 0;
            }
            item.SetFloat("moveForward", realMoveForward);
            item.SetFloat("rotate", moveDirection.x);
        }
    }

    protected virtual void Update()
    {
        if (moveSound != null || idleSound != null) 
        {
            // Speed in units per second, from the distance moved since the previous frame's stored
            // position.
            velocity = Vector3.Distance(lastPosition, animal.animalTransform.position) / Time.deltaTime;
        }
        if (moveSound != null)
        {
            // Between 0.3 and 0.8 neither branch runs, so the current sound keeps its state; the
            // gap stops it switching back and forth around one threshold.
            if (velocity > 0.8f)
            {
                // A new looping sound is started only when there is none or its audio source is
                // gone; after that the same Audio is paused and resumed.
                if (moveSoundAudio == null || moveSoundAudio.audioSource == null)
                {
                    var id = SoundManager.PlaySound(moveSound, 10f, true, animal.animalTransform);
                    moveSoundAudio = SoundManager.GetSoundAudio(id);
                }
                if (moveSoundAudio.paused)
                {
                    moveSoundAudio.Resume();
                }
            }
            else if (velocity < 0.3f)
            {
                if (moveSoundAudio != null && moveSoundAudio.audioSource != null)
                {
                    moveSoundAudio.Pause();
                }
            }
        }
        if (idleSound != null)
        {
            if (velocity > 0.8f)
            {
                if (idleSoundAudio != null && idleSoundAudio.audioSource != null)
                {
                    idleSoundAudio.Pause();
                }
            }
            else if (velocity < 0.3f)
            {
                if (idleSoundAudio == null || idleSoundAudio.audioSource == null)
                {
                    var id = SoundManager.PlaySound(idleSound, 10f, true, animal.animalTransform);
                    idleSoundAudio = SoundManager.GetSoundAudio(id);
                }
                if (idleSoundAudio.paused)
                {
                    idleSoundAudio.Resume();
                }
            }
        }
        // Stored every frame so the next velocity covers exactly one frame of movement.
        lastPosition = animal.animalTransform.position;
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        // Both sounds are paused, not stopped, so Update can resume the same Audio objects later.
        if (idleSoundAudio != null && idleSoundAudio.audioSource != null)
        {
            idleSoundAudio.Pause();
        }
        if (moveSoundAudio != null && moveSoundAudio.audioSource != null)
        {
            moveSoundAudio.Pause();
        }
    }
}
