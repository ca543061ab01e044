// Stand-in for UnityEngine.Random: Unity's static random helpers, backed by one System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => (float)(rng.Next(0x1000001) / (double)0x1000000);
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => min > max ? min - rng.Next(min - max) : rng.Next(min, max);
    }
}
