// Stand-in for the namespace UnityEngine.Audio: only imported (src/Bat.cs, src/AirHockeyController.cs), nothing used; this internal marker makes the namespace exist.
namespace UnityEngine.Audio
{
    internal static class Namespace { }
}
