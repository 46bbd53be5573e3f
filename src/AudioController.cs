/*
 * Plays audio through two AudioPlayer components: bgm for music and sfx for one-shots. Voice-over
 * and sound effects both go through sfx and are kept apart by category so each can have its own
 * volume. The default playback options are static and created lazily. Initialize, PauseSounds and
 * ResumeSounds copy the current PersistentData volumes back into them.
 */
using UnityEngine;

/// <summary>
/// This script handles the playing of audio
/// </summary>
public class AudioController : MonoBehaviour
{
    [SerializeField]
    private AudioPlayer bgm;
    [SerializeField]
    private AudioPlayer sfx;
    [SerializeField]
    private JoypadHandler leftJoypad;
    [SerializeField]
    private JoypadHandler rightJoypad;
    /// <summary>
    /// These are static, so every caller shares one options object per kind. Changing a volume on
    /// it affects every later PlaySFX that passes it.
    /// </summary>
    private static AudioPlayer.PlaybackOptions sfxOptions;
    private static AudioPlayer.PlaybackOptions voOptions;

    public static AudioPlayer.PlaybackOptions DefaultSFXOptions
    {
        get
        {
            // Created on first read with the volume stored at that moment. Later changes to
            // PersistentData only reach it when one of the refresh methods writes the volume
            // again.
            if (sfxOptions == null)
            {
                sfxOptions = new AudioPlayer.PlaybackOptions();
                sfxOptions.volume = PersistentData.SfxVolume;
            }
            return sfxOptions;
        }
    }

    public static AudioPlayer.PlaybackOptions DefaultVoiceOverOptions
    {
        get
        {
            if (voOptions == null)
            {
                // Voice-over options differ from the sound-effect options only by their volume
                // source and the interrupt flag.
                voOptions = new AudioPlayer.PlaybackOptions();
                voOptions.volume = PersistentData.VOVolume;
                voOptions.interrupt = true;
            }
            return voOptions;
        }
    }

    /// <summary>
    /// Sets volumes according to player's preferences and stops all playing sounds.
    /// </summary>
    public void Initialize()
    {
        AudioController.DefaultVoiceOverOptions.volume = PersistentData.VOVolume;
        AudioController.DefaultSFXOptions.volume = PersistentData.SfxVolume;
        bgm.SetVolume(PersistentData.SfxVolume);

        sfx.SetVolumeByCategory(StringConstants.AudioCategoryVO, PersistentData.VOVolume);
        sfx.SetVolumeByCategory(StringConstants.AudioCategorySFX, PersistentData.SfxVolume);
        // All sounds on both players are stopped after the volumes are applied, so a restart
        // begins silent.
        bgm.StopAll();
        sfx.StopAll();
    }

    public void PlayPreGameAudio()
    {
        bgm.Play("SFX_Game2_Music", true);
        // The voice-over's GameObject instance id is converted to a string and passed to
        // MakeInterruptible to identify that clip.
        sfx.MakeInterruptible(sfx.PlayOneShot("Vo_e2p4d1", AudioController.DefaultVoiceOverOptions.volume, false, false, false, StringConstants.AudioCategoryVO).gameObject.GetInstanceID().ToString());
    }

    /// <summary>
    /// Plays a sound effect.
    /// </summary>
    public AudioSourceObject PlaySFX(string sfxKey)
    {
        // This overload passes -1 as the volume and an empty category, unlike the overload below,
        // which takes options and a category.
        return sfx.PlayOneShot(sfxKey, -1f, false, false, false, string.Empty);
    }

    public AudioSourceObject PlaySFX(string sfxKey, AudioPlayer.PlaybackOptions options, string category)
    {
        return sfx.PlayOneShot(sfxKey, options, category);
    }


    /// <summary>
    /// Fades the bgm.
    /// </summary>
    public void FadeBGM()
    {
        bgm.FadeOut();
    }

    /// <summary>
    /// Pauses the sounds.
    /// </summary>
    public void PauseSounds()
    {
        DefaultVoiceOverOptions.volume = PersistentData.VOVolume;
        DefaultSFXOptions.volume = PersistentData.SfxVolume;
        bgm.SetVolume(PersistentData.SfxVolume);
        sfx.SetVolumeByCategory(StringConstants.AudioCategoryVO, PersistentData.VOVolume);
        sfx.SetVolumeByCategory(StringConstants.AudioCategorySFX, PersistentData.SfxVolume);
        // AudioListener.pause is global in Unity, so this pauses every listener-bound source in
        // the scene. ResumeSounds differs from this method only in clearing the flag.
        AudioListener.pause = true;
    }

    /// <summary>
    /// Resumes the sounds.
    /// </summary>
    public void ResumeSounds()
    {
        DefaultVoiceOverOptions.volume = PersistentData.VOVolume;
        DefaultSFXOptions.volume = PersistentData.SfxVolume;
        bgm.SetVolume(PersistentData.SfxVolume);
        sfx.SetVolumeByCategory(StringConstants.AudioCategoryVO, PersistentData.VOVolume);
        sfx.SetVolumeByCategory(StringConstants.AudioCategorySFX, PersistentData.SfxVolume);
        AudioListener.pause = false;
    }
}
