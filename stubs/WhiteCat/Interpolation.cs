// Stand-in for WhiteCat.Interpolation (WhiteCat tween/path asset): curves that map t in 0..1 to a tween value.
using System;

namespace WhiteCat
{
    public static class Interpolation
    {
        const float Back = 1.70158f;

        public static float Linear(float t)
        {
            return t;
        }

        // 0 for the first half, 1 for the second
        public static float Square(float t)
        {
            return t < 0.5f ? 0f : 1f;
        }

        // a random value each time
        public static float Random(float t)
        {
            return UnityEngine.Random.value;
        }

        public static float EaseIn(float t)
        {
            return t * t;
        }

        public static float EaseOut(float t)
        {
            return 1f - (1f - t) * (1f - t);
        }

        public static float EaseInEaseOut(float t)
        {
            return t < 0.5f ? EaseIn(t * 2f) * 0.5f : 0.5f + EaseOut(t * 2f - 1f) * 0.5f;
        }

        public static float EaseInStrong(float t)
        {
            return t * t * t;
        }

        public static float EaseOutStrong(float t)
        {
            float u = 1f - t;
            return 1f - u * u * u;
        }

        public static float EaseInEaseOutStrong(float t)
        {
            return t < 0.5f ? EaseInStrong(t * 2f) * 0.5f : 0.5f + EaseOutStrong(t * 2f - 1f) * 0.5f;
        }

        // goes back a little before going forward
        static float BackIn(float t)
        {
            return t * t * ((Back + 1f) * t - Back);
        }

        // goes past the end a little and comes back
        static float BackOut(float t)
        {
            return 1f - BackIn(1f - t);
        }

        public static float BackInEaseOut(float t)
        {
            return t < 0.5f ? BackIn(t * 2f) * 0.5f : 0.5f + EaseOut(t * 2f - 1f) * 0.5f;
        }

        public static float EaseInBackOut(float t)
        {
            return t < 0.5f ? EaseIn(t * 2f) * 0.5f : 0.5f + BackOut(t * 2f - 1f) * 0.5f;
        }

        public static float BackInBackOut(float t)
        {
            return t < 0.5f ? BackIn(t * 2f) * 0.5f : 0.5f + BackOut(t * 2f - 1f) * 0.5f;
        }

        // 0 up to 1 at the middle and back to 0, in straight lines
        public static float Triangle(float t)
        {
            return 1f - Math.Abs(2f * t - 1f);
        }

        // 0 up to 1 at the middle and back to 0, as a parabola
        public static float Parabolic(float t)
        {
            return 4f * t * (1f - t);
        }

        // 0 up to 1 at the middle and back to 0, bell shaped
        public static float Bell(float t)
        {
            return 0.5f - 0.5f * (float)Math.Cos(2.0 * Math.PI * t);
        }

        // one period of a sine wave
        public static float Sine(float t)
        {
            return (float)Math.Sin(2.0 * Math.PI * t);
        }
    }
}
