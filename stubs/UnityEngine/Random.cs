// Stand-in for UnityEngine.Random (Unity 4 API): seedable random numbers; EngineHost.Reset fixes the seed so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        static int s_Seed = DefaultSeed;
        static System.Random s_Rng = new System.Random(DefaultSeed);

        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        public static float value { get { return (float)s_Rng.NextDouble(); } }

        /// <summary>Float range, min and max inclusive (as Unity).</summary>
        public static float Range(float min, float max)
        {
            return min + (float)s_Rng.NextDouble() * (max - min);
        }

        /// <summary>Int range, max exclusive (as Unity); returns min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_Rng.Next(min, max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Quaternion rotationUniform
        {
            get
            {
                // Shoemake's uniform random rotation
                double u1 = s_Rng.NextDouble(), u2 = s_Rng.NextDouble() * 2 * Math.PI, u3 = s_Rng.NextDouble() * 2 * Math.PI;
                double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }

        internal static void ResetSeed() { seed = DefaultSeed; }
    }
}
