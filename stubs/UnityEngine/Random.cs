// Stand-in for UnityEngine.Random (the Unity engine is not available here).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        internal static void InitState(int seed) { s_Rng = new System.Random(seed); }

        // 0..1, both ends included.
        public static float value { get { return (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min included, max excluded; with max < min the range is (max, min].
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max > min) return min + (int)(s_Rng.NextDouble() * ((long)max - min));
            return min - (int)(s_Rng.NextDouble() * ((long)min - max));
        }
    }
}
