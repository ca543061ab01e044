// Stand-in for UnityEngine.Audio: only imported (src/Bat.cs, src/AirHockeyController.cs), nothing used; this type makes the namespace exist.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
