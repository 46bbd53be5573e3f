// Stand-in for the Unity engine's Random (seedable random numbers); not Unity's code.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int _seed = Environment.TickCount;
        private static System.Random _rng = new System.Random(_seed);

        public static int seed
        {
            get { return _seed; }
            set
            {
                _seed = value;
                _rng = new System.Random(value);
            }
        }

        // 0 to 1, both ends included.
        public static float value
        {
            get { return _rng.Next(0, 0x1000001) / (float)0x1000000; }
        }

        // min to max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; min when they are equal.
        public static int Range(int min, int max)
        {
            if (max > min)
            {
                return _rng.Next(min, max);
            }
            if (max < min)
            {
                return min - _rng.Next(0, min - max);
            }
            return min;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = _rng.NextDouble() * 2.0 - 1.0;
                double angle = _rng.NextDouble() * Math.PI * 2.0;
                double r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r), (float)z);
            }
        }
    }
}
