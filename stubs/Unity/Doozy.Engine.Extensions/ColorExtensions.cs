// Stand-in for Doozy.Engine.Extensions' colour extension.
namespace Doozy.Engine.Extensions
{
    public static class ColorExtensions
    {
        public static UnityEngine.Color WithAlpha(this UnityEngine.Color color, float alpha) => new UnityEngine.Color(color.r, color.g, color.b, alpha);
    }
}
