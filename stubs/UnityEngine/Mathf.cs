// Stand-in for Unity's Mathf and Random (UnityEngine): the float helpers the scripts use and a seeded Random.Range.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random(0);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
