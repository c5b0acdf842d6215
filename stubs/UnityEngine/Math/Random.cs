// Stand-in for UnityEngine.Random (Unity engine, not available here): seeded pseudo-random numbers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int _seed = Environment.TickCount;
        static System.Random _rng = new System.Random(_seed);

        /// <summary>
        /// Unity marks seed obsolete in favour of InitState and state, neither of which exists
        /// here; setting seed here restarts the sequence with a new System.Random.
        /// </summary>
        public static int seed
        {
            get => _seed;
            set { _seed = value; _rng = new System.Random(value); }
        }

        public static float value => (float)(_rng.Next(0x1000001) / (double)0x1000000);

        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? (int)(min + (long)(_rng.NextDouble() * ((long)max - min))) : (int)(min - (long)(_rng.NextDouble() * ((long)min - max)));
        }
        public static float RandomRange(float min, float max) => Range(min, max);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), t = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(t), r * Mathf.Sin(t), z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
    }
}
