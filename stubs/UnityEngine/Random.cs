// Stand-in for UnityEngine's Random: seeded random numbers (int ranges exclude the maximum, float ranges include it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int msSeed = Environment.TickCount;
        static System.Random msRandom = new System.Random(msSeed);

        public static int seed
        {
            get { return msSeed; }
            set { msSeed = value; msRandom = new System.Random(value); }
        }

        public static void InitState(int s) { seed = s; }

        /// <summary>
        /// NextDouble stays below 1, so this value and float Range stay under their upper end,
        /// whereas Unity's value and float Range include it.
        /// </summary>
        public static float value { get { return (float)msRandom.NextDouble(); } }

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max < min) return max + 1 + msRandom.Next(min - max);
            return msRandom.Next(min, max);
        }

        public static float Range(float min, float max) { return min + (max - min) * (float)msRandom.NextDouble(); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = msRandom.NextDouble() * Math.PI * 2;
                double r = Math.Sqrt(msRandom.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = msRandom.NextDouble() * 2 - 1;
                double angle = msRandom.NextDouble() * Math.PI * 2;
                double r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(msRandom.NextDouble(), 1.0 / 3.0); } }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
