// Stand-in for the namespace UnityEngine.UIElements: only imported (src/WorldMapUI.cs), nothing used; this internal marker makes the namespace exist.
namespace UnityEngine.UIElements
{
    internal static class Namespace { }
}
