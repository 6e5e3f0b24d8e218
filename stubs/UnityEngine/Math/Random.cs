// Stand-in for Unity's Random (not Unity's code): real math, only the members the game calls.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // Uniform in [0, 1], both ends inclusive.
        public static float value
        {
            get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
        }

        // min inclusive, max inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min inclusive, max exclusive; returns min when they are equal.
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }
    }
}
