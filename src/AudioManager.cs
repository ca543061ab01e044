using System.Collections;
using System.Collections.Generic;
using ralriro.belterio.managers;
using UnityEngine;

/// <summary>
/// Sound of an exercise scene: a theme with timed fades, effects, spoken words ("spelling") and a
/// "repetitive" effect played once or looped. Volumes are fractions of the user's SFX volume, as
/// MiniGameAudioManager does. Playback starts at once, as callers wait for the clip's length.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    [SerializeField] private AudioSource themeSource;
    [SerializeField] private AudioSource sfxSource;
    [SerializeField] private AudioSource spellingSource;
    [SerializeField] private AudioSource repetitiveSource;

    [Space]
    [SerializeField] private AudioClip correctClip;
    [SerializeField] private AudioClip wrongClip;
    [SerializeField] private AudioClip clickClip;

    private readonly Dictionary<AudioSource, Coroutine> fades = new Dictionary<AudioSource, Coroutine>();

    protected override void Awake()
    {
        base.Awake();

        foreach (var source in new[] { themeSource, sfxSource, spellingSource, repetitiveSource })
        {
            source.volume = SoundManager.instance.sfxVolume;
        }

        themeSource.Play();
    }

    public void SetThemeVolume(float volume, float fadeSeconds) => SetThemeVolume(themeSource, volume, fadeSeconds);

    /// <summary>
    /// Fades any source, e.g. RepetitiveAudioSource(), to the volume; a new fade of the same source
    /// replaces the running one.
    /// </summary>
    public void SetThemeVolume(AudioSource source, float volume, float fadeSeconds)
    {
        if (fades.TryGetValue(source, out var running)) StopCoroutine(running);
        fades[source] = StartCoroutine(Fade(source, volume * SoundManager.instance.sfxVolume, fadeSeconds));
    }

    private IEnumerator Fade(AudioSource source, float target, float seconds)
    {
        float from = source.volume;
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(from, target, t / seconds);
            yield return null;
        }
        source.volume = target;
    }

    public void PlaySFXClip(AudioClip clip) => sfxSource.PlayOneShot(clip);

    /// <summary>
    /// A new word cuts off the one still being spoken.
    /// </summary>
    public void PlaySpellingClip(AudioClip clip)
    {
        spellingSource.clip = clip;
        spellingSource.Play();
    }

    public void PlayCorrectSFX() => PlaySFXClip(correctClip);

    public void PlayWrongSFX() => PlaySFXClip(wrongClip);

    public void PlayClickSFX() => PlaySFXClip(clickClip);

    public AudioSource RepetitiveAudioSource() => repetitiveSource;

    public void PlayOneShotRepetitiveSFX() => repetitiveSource.PlayOneShot(repetitiveSource.clip);

    public void LoopRepetitiveSFX()
    {
        repetitiveSource.loop = true;
        repetitiveSource.Play();
    }
}
