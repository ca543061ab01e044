// Stand-in for UnityEngine.UIElements: only imported (src/WorldMapUI.cs), nothing used; this type makes the namespace exist.
namespace UnityEngine.UIElements
{
    public class VisualElement { }
}
