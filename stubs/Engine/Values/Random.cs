// Stand-in for UnityEngine.Random: the engine's global random number source.
// Setting: ENGINE_RANDOM_SEED (int) seeds it at start-up so runs repeat; without it the seed is taken from the
// clock, as the engine does.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random(InitialSeed());
        static int s_Seed;

        static int InitialSeed()
        {
            int seed;
            if (!int.TryParse(Environment.GetEnvironmentVariable("ENGINE_RANDOM_SEED"), out seed))
                seed = Environment.TickCount;
            s_Seed = seed;
            return seed;
        }

        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        // Float range: both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // Int range: max excluded; min is returned when max <= min.
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }

        public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = s_Rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(s_Rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }
    }
}
