using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Базовый класс для способностей анимала.
/// </summary>
public abstract class Ability : MonoBehaviour
{
    #region Variables

    #region Fields

    internal Animal animal;
    internal bool playerAbility;

    #endregion

    #region Editor Fields

    [Header("Ability")]
    public bool disableAbilityItself = true;
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public List<UnityEngine.Object> deactivators;
    /// <summary>
    /// Для абилок с уровнем
    /// </summary>
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public int level;

    #endregion

    #region Properties

    public bool active { get; protected set; }
    public bool initialized { get; protected set; }

    #endregion

    private delegate void AbilityEvent();
    /// <summary>
    /// Когда уровень абилки обновляется.
    /// </summary>
    private event AbilityEvent OnUpdateLevel;

    #endregion

    #region Methods

    #region Virtual

    public virtual void AbilityAwake()
    {
        // Compares against Player.Instance, so the animal must be assigned before AbilityAwake
        // runs.
        playerAbility = animal == Player.Instance;
        deactivators = new List<Object>();
    }

    public virtual void AbilityStart()
    {
        CheckState();
        ChangeState();
        initialized = true;
    }

    /// <summary>
    /// Срабатывает когда исчезают деактиваторы.
    /// </summary>
    protected virtual void OnActivate()
    {
    }
    /// <summary>
    /// Срабатывает когда появляются деактиваторы.
    /// </summary>
    protected virtual void OnDeactivate()
    {
    }
    /// <summary>
    /// Проверяет, отключен ли объект.
    /// </summary>
    protected virtual void CheckState()
    {
        // An ability is active only while nothing deactivates it.
        active = deactivators.Count == 0;
    }
    protected virtual void OnEnable()
    {
        if (initialized)
        {
            CheckState();
            ChangeState();
        }
    }
    protected virtual void OnDisable()
    {
        if (initialized)
        {
            // Disabling forces the deactivation hooks without changing the deactivators list;
            // OnEnable re-evaluates state later.
            active = false;
            OnDeactivate();
        }
    }
    /// <summary>
    /// Обновляет состояние абилки.
    /// </summary>
    protected virtual void UpdateState()
    {
        // The hooks fire only when the active state actually flips.
        var tmpActive = active;
        CheckState();
        if (active != tmpActive)
        {
            ChangeState();
        }
    }

    protected virtual void ChangeState()
    {
        if (disableAbilityItself)
        {
            // Disabling the GameObject also stops its coroutines and triggers OnDisable.
            gameObject.SetActive(active);
        }
        if (active)
        {
            OnActivate();
        }
        else
        {
            OnDeactivate();
        }
    }
    /// <summary>
    /// Добавляет деактиватор.
    /// </summary>
    public void AddDeactivator(Object deactivator)
    {
        // Duplicates are ignored, so one source counts once however often it is added.
        if (!deactivators.Contains(deactivator))
        {
            deactivators.Add(deactivator);
            UpdateState();
        }
    }
    /// <summary>
    /// Убирает деактиватор.
    /// </summary>
    public bool RemoveDeactivator(Object deactivator)
    {
        // State is refreshed even when nothing was removed.
        var result = deactivators.Remove(deactivator);
        UpdateState();
        return result;
    }
    /// <summary>
    /// Если что-то пошло в действие
    /// </summary>
    public virtual void Act()
    {
    }

    #endregion

    #region Non-Virtual

    public T GetAbility<T>() where T : Ability
    {
        return animal.GetAbility<T>();
    }

    public List<T> GetAbilities<T>() where T : Ability
    {
        return animal.GetAbilities<T>();
    }

    /// <summary>
    /// Обновляет уровень абилки.
    /// </summary>
    public virtual void UpdateLevel()
    {
        if (OnUpdateLevel != null) OnUpdateLevel();
    }

    /// <summary>
    /// Подписывает абилку на событие обновления уровня другой абилки.
    /// </summary>
    /// <param name="source">Абилка с которой надо подписатся на событие.</param>
    public void SubscribeForLevelUpdate(Ability source)
    {
        // No matching unsubscribe exists, so a subscription lasts as long as the source does.
        source.OnUpdateLevel += UpdateLevel;
    }
    public virtual void ApplyCloudData(Animal.CloudAbilitiesData data)
    {
        Debug.LogError("Подгрузка данных для абилки " + this.GetType() + " еще не готова! Может напишешь? ;)", this);
    }

    #endregion

    #region Collisions Check

    /// <summary>
    /// Проверка столкновений
    /// </summary>
    public virtual void AnimalOnControllerColliderHit(ControllerColliderHit hit)
    {
    }
    /// <summary>
    /// Проверка столкновений
    /// </summary>
    public virtual void AnimalOnCollisionEnter(Collision col)
    {
    }
    /// <summary>
    /// Проверка столкновений
    /// </summary>
    public virtual void AnimalOnCollisionStay(Collision col)
    {
    }
    /// <summary>
    /// Проверка столкновений
    /// </summary>
    public virtual void AnimalOnCollisionExit(Collision col)
    {
    }
    /// <summary>
    /// Проверка столкновений
    /// </summary>
    public virtual void AnimalOnTriggerEnter(Collider col)
    {
    }
    /// <summary>
    /// Проверка столкновений
    /// </summary>
    public virtual void AnimalOnTriggerStay(Collider col)
    {
    }
    /// <summary>
    /// Проверка столкновений
    /// </summary>
    public virtual void AnimalOnTriggerExit(Collider col)
    {
    }

    #endregion

    #endregion
}
