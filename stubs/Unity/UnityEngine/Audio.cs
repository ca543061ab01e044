// Stand-in for UnityEngine.AudioSource and AudioClip: no sound is output; a source counts as playing for its clip's length of unscaled simulated time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float playingUntil = float.NegativeInfinity;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        public bool isPlaying => Time.unscaledTime < playingUntil;

        public void Play() => playingUntil = !clip ? float.NegativeInfinity : loop ? float.PositiveInfinity : Time.unscaledTime + clip.length;
        public void Stop() => playingUntil = float.NegativeInfinity;
        public void PlayOneShot(AudioClip clip)
        {
            if (clip) playingUntil = Mathf.Max(playingUntil, Time.unscaledTime + clip.length);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A clip of lengthSamples / frequency seconds (its samples are not kept).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }
}
