/*
 * Adds an activator list on top of the base deactivator list, so the ability is on only when it
 * has at least one activator and no deactivators. Each add, remove or clear of either list goes
 * through UpdateState, which calls ChangeState only when that combined flag flips. For the
 * player's animal the state also drives a canvas button and its cooldown child: OnActivate and
 * OnDeactivate set the button's interactable flag and its visibility, each behind its own switch.
 * Act plays one random clip from actionSounds at the animal's transform when any are set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Способность к запуску. Иными словами "What it does?". Если у вас возник вопрос о способности к пассивному эффекту - см. PassiveAbility.
/// </summary>
public abstract class ActiveAbility : Ability
{
    #region Variables

    #region Editor Fields

    [Header("Active")]
    [SerializeField]
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    protected List<Object> activators;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    [Tooltip("Кнопка на канвасе. Только для игрока.")]
    public Button button;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    /// <summary>
    /// Вместо "button.image.sprite"
    /// </summary>
    public Sprite buttonSprite;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    protected btnCd buttonCoolDown;

    public AudioClip[] actionSounds;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    public bool disableButtonOnDeactivate = true;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    public bool changeInteractableValue = true;

    #endregion

    #endregion

    #region Methods

    #region Unity Methods

    public override void AbilityAwake()
    {
        base.AbilityAwake();
        // Any serialized contents are replaced, so activators always start empty and are filled
        // only at runtime; this must run before AddActivator or CheckState touch the list.
        activators = new List<UnityEngine.Object>();
    }
    public override void AbilityStart()
    {
        base.AbilityStart();
        if (playerAbility && button != null)
        {
            // The cooldown component is looked up only for the player's animal when a button is
            // set, and stays null otherwise, which ChangeState checks; passing true also searches
            // inactive children.
            buttonCoolDown = button.GetComponentInChildren<btnCd>(true);
        }
    }

    #endregion
    protected virtual void Update()
    {
        // Destroyed Unity objects compare equal to null. Each one is removed and the state
        // rechecked, and i is stepped back so the element that shifts into slot i is not skipped.
        for (int i = 0; i < activators.Count; i++)
        {
            if (activators[i] == null)
            {
                activators.RemoveAt(i);
                UpdateState();
                i -= 1;
            }
        }
    }
    public override void Act()
    {
        base.Act();
        if (actionSounds.Length > 0)
        {
            SoundManager.PlaySound(actionSounds.RandomItem(), 1f, false, animal.animalTransform);
        }
    }
    protected override void OnActivate()
    {
        base.OnActivate();
        if (animal == Player.Instance && button != null)
        {
            if (changeInteractableValue)
            {
                button.interactable = true;
            }
            if (disableButtonOnDeactivate)
            {
                button.gameObject.SetActive(true);
            }
        }
    }
    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        if (animal == Player.Instance)
        {
            if (button != null)
            {
                if (changeInteractableValue)
                {
                    button.interactable = false;
                }
                if (disableButtonOnDeactivate)
                {
                    button.gameObject.SetActive(false);
                }
            }
            else
            {
                Debug.Log("Button missing! " + name);
            }
        }
    }
    #region Refactoring Methods
    protected override void CheckState()
    {
        // Example: two activators and no deactivators make it active; removing both activators
        // makes it inactive although nothing deactivates it.
        active = deactivators.Count == 0 && activators.Count > 0;
    }
    protected override void ChangeState()
    {
        if (disableAbilityItself)
        {
            // The object is switched before base.ChangeState runs the activate or deactivate
            // hooks; the base call repeats the same SetActive.
            gameObject.SetActive(active);
        }
        base.ChangeState();
        if (buttonCoolDown != null && changeInteractableValue)
        {
            // The cooldown overlay follows the active flag only when changeInteractableValue is
            // set.
            buttonCoolDown.gameObject.SetActive(active);
        }
    }
    #endregion
    #region AddActivator/RemoveActivator/ClearActivators
    /// <summary>
    /// Добавляет активатор. Этот тот, кто позволяет способности включиться.
    /// </summary>
    public void AddActivator(Object activator)
    {
        if (!activators.Contains(activator))
        {
            activators.Add(activator);
            UpdateState();
        }
    }
    /// <summary>
    /// Убирает активатор.
    /// </summary>
    public bool RemoveActivator(Object activator)
    {
        bool result = false;
        // Remove takes out one match per call, so the loop clears every copy, and the result is
        // true if at least one was removed. UpdateState runs even when nothing was removed.
        while (activators.Remove(activator))
        {
            result = true;
        }
        UpdateState();
        return result;
    }
    /// <summary>
    /// Очищает все активаторы.
    /// </summary>
    public virtual void ClearActivators()
    {
        activators.Clear();
        UpdateState();
    }
    #endregion
    #endregion
}
