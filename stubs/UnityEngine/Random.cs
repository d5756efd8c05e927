// Stand-in for UnityEngine.Random: a seedable source of random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // 0..1 with both ends included.
        public static float value => rng.Next(0x1000001) / (float)0x1000000;

        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
