/*
 * Runs Act repeatedly while the ability is active: OnActivate stops any earlier loop and starts
 * one coroutine chosen by type, and OnDeactivate stops it. The Update and FixedUpdate loops set
 * refreshTime to the frame or physics step before each Act, while the timed loop uses refreshTime
 * as its wait interval. A positive delay pauses the loop once and is then consumed.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Пассивная способность. Она вызывает каждый "кадр" вместо Update - метод Act. Если у вас возник вопрос о способности к запуску, то см. ActiveAbility.
/// </summary>
public abstract class PassiveAbility : Ability
{
    #region Editor Fields

    [Header("Passive")]

    /// <summary>
    /// Это время, за которое будет выполнен метод Act.
    /// </summary>
    public float refreshTime;
    [HideInInspector]
    public RefreshType type;
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    /// <summary>
    /// Задержка перед выполнением операции.
    /// </summary>
    public float delay;

    #endregion

    Coroutine mainCoroutine;

    protected override void OnActivate()
    {
        base.OnActivate();

        StopMainCoroutine();

        // Only Update, FixedUpdate and TimedDelay start a loop; every other value starts nothing.
        switch (type)
        {
            case RefreshType.Update:
                mainCoroutine = StartCoroutine(UpdateCoroutine());
                break;
            case RefreshType.FixedUpdate:
                mainCoroutine = StartCoroutine(FixedUpdateCoroutine());
                break;
            case RefreshType.TimedDelay:
                mainCoroutine = StartCoroutine(TimedCoroutine());
                break;
        }
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        StopMainCoroutine();
    }
    private void StopMainCoroutine()
    {
        if (mainCoroutine != null)
        {
            StopCoroutine(mainCoroutine);
            mainCoroutine = null;
        }
    }
    IEnumerator UpdateCoroutine()
    {
        while (active)
        {
            // The wait comes first, so Act does not run in the same frame the ability was
            // activated.
            yield return 0;
            if (delay != 0f)
            {
                yield return Delay();
            }
            refreshTime = Time.deltaTime;
            Act();
        }
    }
    IEnumerator FixedUpdateCoroutine()
    {
        while (active)
        {
            yield return new WaitForFixedUpdate();
            if (delay != 0f)
            {
                yield return Delay();
            }
            refreshTime = Time.fixedDeltaTime;
            Act();
        }
    }
    IEnumerator TimedCoroutine()
    {
        while (active)
        {
            // Here refreshTime is the interval, so 0.5 runs Act about twice a second.
            yield return new WaitForSeconds(refreshTime);
            if (delay != 0f)
            {
                yield return Delay();
            }
            Act();
        }
    }
    IEnumerator Delay()
    {
        if (delay > 0f)
        {
            var tempDelay = delay;
            yield return new WaitForSeconds(tempDelay);
            // The waited amount is subtracted rather than zeroed, so delay added during the wait
            // remains: delay 3 with 2 added mid-wait leaves 2.
            delay -= tempDelay;
        }
        else if (delay < 0f) //FailSafe
        {
            delay = 0f;
        }
    }
    /// <summary>
    /// Values are powers of two; OnActivate acts only on Update, FixedUpdate and TimedDelay.
    /// </summary>
    public enum RefreshType
    {
        None = 1,
        Update = 2,
        FixedUpdate = 4,
        TimedDelay = 8,
        OnActivate = 16,
        OnDeactivate = 32
    }
}
