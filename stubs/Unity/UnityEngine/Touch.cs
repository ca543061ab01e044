// Stand-in for UnityEngine.Touch: a screen touch at a position.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
