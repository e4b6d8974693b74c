/*
 * Links two volume sliders to exposed parameters on two audio mixers, closes the settings panel,
 * and returns to the scene at build index 0. Start copies each mixer's current value into its
 * slider, falling back to -50 when the parameter can't be read, and the slider callbacks write
 * values back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public AudioMixer musicMixer;
    public AudioMixer sfxMixer;
    public Slider musicSlider;
    public Slider sfxSlider;
    public GameObject settingMenu;

    void Start()
    {
        // GetFloat returns false when the mixer has no exposed parameter by that name, so the
        // slider gets -50 instead.
        bool hasValue = musicMixer.GetFloat("volume", out float currentVolume);
        if (hasValue)
            musicSlider.value = currentVolume;
        else musicSlider.value = -50;
        
        bool hasSfxValue = sfxMixer.GetFloat("sfxVolume", out float currentSfxVolume);
        if (hasSfxValue)
            sfxSlider.value = currentSfxVolume;
        else sfxSlider.value = -50;

        Debug.Log(musicSlider.value + " " + sfxSlider.value);
    }

    /// <summary>
    /// Passes the value unchanged to the exposed mixer parameter.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        musicMixer.SetFloat("volume", volume);
    }

    public void SetSFXVolume(float volume)
    {
        sfxMixer.SetFloat("sfxVolume", volume);
    }

    /// <summary>
    /// Stores both current mixer values under PlayerPrefs keys, using the same -50 fallback as
    /// Start.
    /// </summary>
    void SaveSliderValue()
    {
        bool hasValue = musicMixer.GetFloat("volume", out float currentVolume);
        if (hasValue)
            PlayerPrefs.SetFloat("MusicVolume", currentVolume);
        else PlayerPrefs.SetFloat("MusicVolume", -50);
        
        bool hasSfxValue = sfxMixer.GetFloat("sfxVolume", out float currentSfxVolume);
        if (hasSfxValue)
            PlayerPrefs.SetFloat("SFXVolume", currentSfxVolume);
        else PlayerPrefs.SetFloat("SFXVolume", -50);
        
        Debug.Log("SliderValue: "+PlayerPrefs.GetFloat("MusicVolume")+" "+PlayerPrefs.GetFloat("SFXVolume"));
        
    }

    public void Close()
    {
        settingMenu.SetActive(false);
    }

    public void QuitToMainMenu()
    {
        // Ends the pause, which outlives the scene, then loads the scene at build index 0.
        Time.timeScale = 1f;
        PauseMenu.isPaused = false;
        SceneManager.LoadScene(0);
    }
}
