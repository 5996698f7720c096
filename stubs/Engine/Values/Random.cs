// Stand-in for UnityEngine.Random: the engine's global random number source.
// Setting: ENGINE_RANDOM_SEED (int) seeds it at start-up so runs repeat; without it the seed is taken from the
// clock, as the engine does.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Rng = new System.Random(InitialSeed());

        static int InitialSeed()
        {
            int seed;
            return int.TryParse(Environment.GetEnvironmentVariable("ENGINE_RANDOM_SEED"), out seed) ? seed : Environment.TickCount;
        }

        // Float range: both ends included.
        public static float Range(float min, float max) { return min + (max - min) * (float)(s_Rng.Next(0, 16777217) / 16777216.0); }

        // Int range: max excluded; min is returned when max <= min.
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
    }
}
