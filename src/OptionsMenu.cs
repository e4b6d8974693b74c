using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Matches the sliders to the exposed mixer parameters "volume" and "sfxVolume".
/// </summary>
public class OptionsMenu : MonoBehaviour
{
    public AudioMixer musicMixer;
    public AudioMixer sfxMixer;
    public Slider musicSlider;
    public Slider sfxSlider;

    private void Start()
    {
        // Load the saved music volume level
        float musicVolumeLevel;
        // GetFloat reads the mixer's current value, which is in decibels; it returns false if the
        // parameter is not exposed.
        bool isMusicLoaded = musicMixer.GetFloat("volume", out musicVolumeLevel);
        if (isMusicLoaded)
        {
            musicSlider.value = musicVolumeLevel;
        }
        else
        {
            // If the music volume level is not loaded, set it to the default slider value
            musicSlider.value = -50f;
        }

        // Load the saved SFX volume level
        float sfxVolumeLevel;
        bool isSFXLoaded = sfxMixer.GetFloat("sfxVolume", out sfxVolumeLevel);
        if (isSFXLoaded)
        {
            sfxSlider.value = sfxVolumeLevel;
        }
        else
        {
            // If the SFX volume level is not loaded, set it to the default slider value
            sfxSlider.value = -50f;
        }
    }

    /// <summary>
    /// Meant for the slider's value change event; the value goes to the mixer as decibels
    /// unchanged.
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
    /// Writes "MusicVolume" and "SFXVolume" to PlayerPrefs, falling back to -50 when a parameter
    /// cannot be read; nothing here calls it or reads those keys back.
    /// </summary>
    private void SaveSliderValue()
    {
        // Save the music volume level
        float musicVolumeLevel;
        bool isMusicLoaded = musicMixer.GetFloat("volume", out musicVolumeLevel);
        if (isMusicLoaded)
        {
            PlayerPrefs.SetFloat("MusicVolume", musicVolumeLevel);
        }
        else
        {
            PlayerPrefs.SetFloat("MusicVolume", -50f);
        }

        // Save the SFX volume level
        float sfxVolumeLevel;
        bool isSFXLoaded = sfxMixer.GetFloat("sfxVolume", out sfxVolumeLevel);
        if (isSFXLoaded)
        {
            PlayerPrefs.SetFloat("SFXVolume", sfxVolumeLevel);
        }
        else
        {
            PlayerPrefs.SetFloat("SFXVolume", -50f);
        }
    }

    /// <summary>
    /// Goes back to build index 0, the main menu.
    /// </summary>
    public void goBack()
    {
        SceneManager.LoadScene(0);
    }
}
