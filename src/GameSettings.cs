/*
 * Binds the settings menu sliders to an audio mixer's exposed volume parameters and to a shared
 * sensitivity value. On enable the sliders are filled from PlayerPrefs and the PlayerData asset.
 * Each Change method pushes one slider into the mixer as the user drags it. On disable the mixer's
 * current values, not the sliders, are written back to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour
{
    public Slider masterSlider;
    public AudioMixer mixer;
    public Slider musicSlider;
    public Slider FXSlider;
    public Slider bckSlider;
    public Slider sensSlider;

    public PlayerData PData;


    private void OnEnable()
    {
        sensSlider.value = PData.mouseSensitivity;
        // PlayerPrefs.GetFloat returns 0 for a key that was never saved, so on a first run every
        // volume slider shows 0.
        masterSlider.value = PlayerPrefs.GetFloat("masterVolume");
        FXSlider.value = PlayerPrefs.GetFloat("effectsVolume");
        bckSlider.value = PlayerPrefs.GetFloat("backgroundVolume");
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume");
        
    }

    private void OnDisable()
    {
        float value;
        mixer.GetFloat("MusicVol", out value);
        PlayerPrefs.SetFloat("musicVolume", value);
        mixer.GetFloat("MasterVol", out value);
        PlayerPrefs.SetFloat("masterVolume", value);
        mixer.GetFloat("EffectsVol", out value);
        PlayerPrefs.SetFloat("effectsVolume", value);
        mixer.GetFloat("BackgroundVol", out value);
        PlayerPrefs.SetFloat("backgroundVolume", value);
    }

    public void MasterChange()
    {
        mixer.SetFloat("MasterVol", masterSlider.value);
    }

    public void MusicChange()
    {
        mixer.SetFloat("MusicVol", musicSlider.value);
    }

    public void FXChange()
    {
        mixer.SetFloat("EffectsVol", FXSlider.value);
    }

    public void BckChange()
    {
        mixer.SetFloat("BackgroundVol", bckSlider.value);
    }
}
