// Stand-in for UnityEngine's Random, backed by System.Random with a settable seed: only what the game's scripts call.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random(System.Environment.TickCount);

        // Reseeds the generator so the same sequence repeats.
        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        // A float in [0, 1], both ends included as in Unity.
        public static float value
        {
            get { return s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return t * maxInclusive + (1F - t) * minInclusive;
        }

        // Max excluded; equal ends give min; reversed ends give a value in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + s_Rng.NextInt64((long)maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - s_Rng.NextInt64((long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }
    }
}
