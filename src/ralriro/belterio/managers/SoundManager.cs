using System;
using System.Collections.Generic;
using ralriro.belterio.db;
using UnityEngine;

namespace ralriro.belterio.managers
{
    /// <summary>
    /// Plays the game's sounds by SoundType on a music and an SFX source. Lives on a root object of its own that
    /// survives scene changes (the first instance is kept), so mini-game scenes reach it too and it keeps playing
    /// while GameManager is switched off.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        [SerializeField] private AudioSource musicSource;
        [SerializeField] private AudioSource sfxSource;
        [SerializeField] private List<Sound> sounds;

        public static SoundManager instance { get; private set; }

        /// <summary>
        /// 0..1; starts at the SFX source's volume.
        /// </summary>
        public float sfxVolume { get; private set; }

        private void Awake()
        {
            if (instance)
            {
                Destroy(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(gameObject);
            sfxVolume = sfxSource.volume;
        }

        public void PlaySound(SoundType type) => PlaySound(type, out _);

        /// <summary>
        /// A type without a clip (such as None) plays nothing and gives a length of 0.
        /// </summary>
        public void PlaySound(SoundType type, out float clipLength)
        {
            var clip = ClipOf(type);
            clipLength = clip ? clip.length : 0f;
            if (clip) sfxSource.PlayOneShot(clip);
        }

        public void PlayMusic(SoundType type)
        {
            musicSource.clip = ClipOf(type);
            musicSource.Play();
        }

        public void StopMusic() => musicSource.Stop();

        public void SetMusicVolume(float volume) => musicSource.volume = volume;

        public void SetSFXVolume(float volume) => sfxSource.volume = sfxVolume = volume;

        private AudioClip ClipOf(SoundType type) => sounds.Find(s => s.type == type)?.clip;

        [Serializable]
        private class Sound
        {
            public SoundType type;
            public AudioClip clip;
        }
    }
}
