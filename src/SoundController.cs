/*
 * Applies and saves three volume settings: master through an AudioMixer parameter in decibels,
 * music and sound directly as AudioSource volumes. Start restores the saved values into the
 * sliders and outputs, and SetVolumeFromSlider reads a slider by index and routes its value to
 * SetVolume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundController : MonoBehaviour
{
    [Header("MainMusic")]
    [SerializeField]
    private Slider mainVolumeSlider;
    
    [SerializeField]
    private AudioMixer audioMixer;

    [Header("MusicVolume")]
    [SerializeField]
    private Slider musicSlider;
    
    [SerializeField]
    private AudioSource musicAudio;

    [Header("SoundVolume")]
    [SerializeField]
    private Slider soundSlider;

    [SerializeField]
    private AudioSource soundAudio;

    private void Start()
    {
        // Master uses a 0 to 100 scale and the other two a 0 to 1 scale, as the defaults and
        // floors show.
        SetVolume(0, "SavedMasterVolume", PlayerPrefs.GetFloat("SavedMasterVolume", 100));
        SetVolume(1, "SavedMusicVolume", PlayerPrefs.GetFloat("SavedMusicVolume", 1));
        SetVolume(2, "SavedSoundVolume", PlayerPrefs.GetFloat("SavedSoundVolume", 1));
    }

    public void SetVolume(int source, string playerPrefsText, float volume)
    {
        switch (source)
        {
            case 0:
                // Values under 1 become 0.001 so the log gets a positive input: 0.001/100 gives
                // Log10(0.00001)*20 = -100 dB, while 100 gives 0 dB and 50 about -6 dB.
                if (volume < 1)
                {
                    volume = 0.001f;
                }
                mainVolumeSlider.value = volume;
                audioMixer.SetFloat("MasterVolume", Mathf.Log10(volume / 100) * 20);
                break;
            case 1:
                if (volume < 0.01f)
                {
                    volume = 0.01f;
                }
                musicSlider.value = volume;
                musicAudio.volume = volume;
                break;
            case 2:
                if (volume < 0.01f)
                {
                    volume = 0.01f;
                }
                soundSlider.value = volume;
                soundAudio.volume = volume;
                break;
        }
        // The stored value is the floored one, not the raw input.
        PlayerPrefs.SetFloat(playerPrefsText, volume);
    }

    public void SetVolumeFromSlider(int sliderPos)
    {
        switch (sliderPos)
        {
            case 0:
                SetVolume(0, "SavedMasterVolume", mainVolumeSlider.value);
                break;
            case 1:
                SetVolume(1, "SavedMusicVolume", musicSlider.value);
                break;
            case 2:
                SetVolume(2, "SavedSoundVolume", soundSlider.value);
                // Plays the sound source after a change so the new level is heard.
                soundAudio.Play();
                break;
            default:
                break;
        }
    }
}
