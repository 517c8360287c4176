// Stand-in for Unity's UnityEngine.Mathf and UnityEngine.Random (engine not available here).
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            lock (_random)
            {
                // NextDouble stays below 1, so maxInclusive itself is never returned, unlike
                // Unity's float Range, which can return either end.
                return minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
            }
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            lock (_random)
            {
                return _random.Next(minInclusive, maxExclusive);
            }
        }
    }
}
