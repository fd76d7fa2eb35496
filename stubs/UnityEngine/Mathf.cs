// Stand-in for Unity's UnityEngine.Mathf and UnityEngine.Random: a plain replacement so the game's scripts run on this machine; not Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float maths helpers. RoundToInt rounds half to even, as Unity's does.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static int Abs(int value) { return Math.Abs(value); }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
    }

    /// <summary>
    /// Random numbers. The stand-in starts from a fixed seed (again at StandIn.Reset) so runs repeat.
    /// </summary>
    public static class Random
    {
        private const int Seed = 12345;
        private static System.Random m_Random = new System.Random(Seed);

        /// <summary>An int in [minInclusive, maxExclusive); min when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return m_Random.Next(minInclusive, maxExclusive);
        }

        /// <summary>A float in [0, 1].</summary>
        public static float value
        {
            get { return (float)m_Random.NextDouble(); }
        }

        internal static void Reseed()
        {
            m_Random = new System.Random(Seed);
        }
    }
}
