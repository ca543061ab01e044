// Stand-in for UnityEngine.Audio.AudioMixer: the game only imports the namespace.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
