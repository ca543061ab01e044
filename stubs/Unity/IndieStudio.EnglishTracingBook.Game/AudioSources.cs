// Stand-in for IndieStudio.EnglishTracingBook.Game.AudioSources: the asset's sound effects; no sound output, the clips played are recorded.
using System.Collections.Generic;
using UnityEngine;

namespace IndieStudio.EnglishTracingBook.Game
{
    public class AudioSources : MonoBehaviour
    {
        public static AudioSources instance;
        public AudioClip correctSFX, completedSFX;
        /// <summary>Stand-in only: every clip played, in order.</summary>
        public List<AudioClip> played { get; } = new List<AudioClip>();

        void Awake() => instance = this;

        public void PlaySFXClip(AudioClip clip)
        {
            if (clip != null) played.Add(clip);
        }
        public void PlayCorrectSFX() => PlaySFXClip(correctSFX);
        public void PlayCompletedSFX() => PlaySFXClip(completedSFX);
    }
}
