/*
 * Keeps the sound and music sliders, the static SoundManager volumes and PlayerPrefs in step.
 * Awake loads the saved volumes into the sliders, defaulting to 1, applies them, then subscribes
 * both sliders.
 */
using UnityEngine;

using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    private static SettingsManager instance;

    [Header("GUI")]
    public Slider soundSlider;

    public Slider musicSlider;

    public Text licensesText;

    public static SettingsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SettingsManager>();

                // When none is in the scene, one is created on a new GameObject.
                if (instance == null)
                    instance = new GameObject("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        LoadPlayerPrefs();
        // Both listeners ignore the passed value and write both sliders, so moving either one
        // saves the pair.
        soundSlider.onValueChanged.AddListener((a) => OnSoundValueChanged());
        musicSlider.onValueChanged.AddListener((a) => OnSoundValueChanged());
    }

    private void OnSoundValueChanged()
    {
        SoundManager.globalSoundsVolume = soundSlider.value;
        SoundManager.globalMusicVolume = musicSlider.value;

        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);
    }

    private void LoadPlayerPrefs()
    {
        soundSlider.value = PlayerPrefs.GetFloat("soundVolume", 1);
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 1);

        OnSoundValueChanged();
    }
}
