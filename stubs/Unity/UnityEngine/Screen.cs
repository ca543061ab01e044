// Stand-in for UnityEngine.Screen: a 1920x1080 screen whose size a test may change.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
