/*
 * Decides when to show ads through AdInitializer, using a per-frame check and the player's Health
 * events. Start subscribes the death and damage handlers, so Player.Instance must exist by then.
 * Update shows a "lastDamage" ad in the "game" scene once 150 seconds have passed since the last
 * such ad and 10 seconds since the last damage. Deaths may show a "lose" ad, and damage delays
 * interval ads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsControl : MonoBehaviour
{
    /// <summary>
    /// Kept in PlayerPrefs, so the loss count survives scene reloads and restarts.
    /// </summary>
    private int CountWinLose
    {
        get { return PlayerPrefs.GetInt("countWinLose"); }
        set { PlayerPrefs.SetInt("countWinLose", value); }
    }

    private int countPauses;
    private int countUpgrades;

    #region Singleton

    public static AdsControl Instance
    {
        get
        {
            if (_instance == null)
            {
                // If no instance exists yet, it looks in the scene and creates a new GameObject
                // only if none is found.
                _instance = FindObjectOfType<AdsControl>();
                if (_instance == null)
                {
                    var singletonObject = new GameObject("AdsControl");
                    _instance = singletonObject.AddComponent<AdsControl>();
                }
            }
            return _instance;
        }

    }
    private static AdsControl _instance;
    #endregion

    [Header("Использовать рекламу с условием по последнему урону")]
    [SerializeField] private bool useLastDamageAds = true;
    [Header("Использовать рекламу 'Каждый K проигрыш (но, если уровень длится дольше N секунд - показ по окончанию, независимо от этой схемы)'")]
    [SerializeField] private bool adsOnDeath = false;
    [SerializeField] private bool everyNLose = true;
    [SerializeField] private int requiredKLoseCount = 2;
    [SerializeField] private float secondsN = 180;
    private float startUnscaledTime;
    [SerializeField] private bool freeModeOnly = true;

    public static float lastFreeModeAds = 0;
    private Health playerHealth;
    private void Awake()
    {
        // A duplicate is deactivated, not destroyed.
        if (_instance == null) _instance = this;
        else if (_instance != this) gameObject.SetActive(false);
        // This also runs for duplicates, so every Awake restarts the shared 150-second wait.
        lastFreeModeAds = Time.realtimeSinceStartup;
    }

    void Start()
    {
        startUnscaledTime = Time.unscaledTime;
        playerHealth = Player.Instance.GetAbility<Health>();

        Health health = Player.Instance.GetAbility<Health>();
        health.Death += OnPlayerDeath;
        health.Damaged += OnPlayerDamaged;
    }
    public void Update()
    {

        //больше рекламы
        if (useLastDamageAds)
        {
            if (SceneManager.GetActiveScene().name.Equals("game"))
            {
                // realtimeSinceStartup ignores timeScale, so time spent paused still counts toward
                // both delays.
                if (AdsControl.lastFreeModeAds + 150 < Time.realtimeSinceStartup && playerHealth.lastDamage + 10 < Time.realtimeSinceStartup)
                {
                    lastFreeModeAds = Time.realtimeSinceStartup;
                    AdInitializer.Instance.Show("lastDamage");
                }
            }
        }
    }

    #region Find refs

    private void OnPlayerDeath(Health health, string source)
    {
        AnalyticsTracker.Instance.pSetEventKeyVal("Death", source);

        if (adsOnDeath)
        {
            if (everyNLose)
            {
                CountWinLose++;
                // With requiredKLoseCount 2, the first death makes the count 1, and 1+1>2 is
                // false. The second makes it 2, and 3>2 shows the ad and resets the count. A run
                // longer than secondsN shows the ad on any death.
                if (Time.unscaledTime - startUnscaledTime > secondsN || CountWinLose + 1 > requiredKLoseCount)
                {
                    AdInitializer.Instance.Show("lose");
                    CountWinLose = 0;
                }
            }
            else
            {
                AdInitializer.Instance.Show("lose");
            }
        }
    }

    private void OnPlayerDamaged(UnityEngine.Object source, Health health, string message)
    {
        // Each hit restarts the 10-second hold.
        AdInitializer.Instance.HoldIntervalAdsForSeconds(10);
    }
    #endregion
}
