/*
 * Keeps the attached AudioSource's volume equal to the sound manager's SFX volume by copying it
 * every frame.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ChangeAudioSourceVolumeFromSettings : MonoBehaviour
{
    private AudioSource src;
    private void Awake()
    {
        src = GetComponent<AudioSource>();
    }

    private void Update()
    {
        src.volume = ralriro.belterio.managers.SoundManager.instance.sfxVolume;
    }
}
