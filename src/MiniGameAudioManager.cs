/*
 * Exposes the minigame's audio sources through a scene-wide instance. On Awake it sets every
 * source's volume to the global sound manager's SFX volume, and it plays one-shot effects through
 * the SFX source.
 */
using ralriro.belterio.managers;
using UnityEngine;

public class MiniGameAudioManager : MonoBehaviour {
    public AudioClip playerGoalSound;
    public AudioClip aiGoalSound;
    public AudioClip VictorySound;
    public AudioClip DefeatSound;
    public AudioClip hitSound;
    public AudioClip countDownSound;

    /// <summary>
    /// The music and SFX sources are the first and second entries returned by FindObjectsOfType.
    /// With fewer than two sources, these accessors throw.
    /// </summary>
    public AudioSource MusicAudioSource() {
        return audioSources[0];
    }

    public AudioSource SFXAudioSource() {
        return audioSources[1];
    }

    private AudioSource[] audioSources;

    public static MiniGameAudioManager instance { get; private set; }

    private void Awake() {
        instance = this;
        // find all audiosources and set their volume to the soundmanager's volume
        audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioSource in audioSources) {
            audioSource.volume = SoundManager.instance.sfxVolume;
        }

        MusicAudioSource().volume = SoundManager.instance.sfxVolume;
    }

    public void PlaySFXOnce(AudioClip sound) {
        SFXAudioSource().PlayOneShot(sound);
    }
}
