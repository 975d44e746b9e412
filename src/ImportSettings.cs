/*
 * Applies the four saved volumes from PlayerPrefs to the mixer when a scene starts, so levels set
 * in the settings menu carry over.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class ImportSettings : MonoBehaviour
{
    public AudioMixer mixer;

    void Start()
    {
        mixer.SetFloat("MasterVol", PlayerPrefs.GetFloat("masterVolume"));
        mixer.SetFloat("EffectsVol", PlayerPrefs.GetFloat("effectsVolume"));
        mixer.SetFloat("BackgroundVol", PlayerPrefs.GetFloat("backgroundVolume"));
        mixer.SetFloat("MusicVol", PlayerPrefs.GetFloat("musicVolume"));
    }
}
