using System;

namespace ParkingMania2.Algorithms
{
    /// <summary>
    /// Small number helpers shared by the economy and navigation code.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Tolerance of Equal: floats closer than this count as the same value.
        /// </summary>
        public const float Epsilon = 1e-5f;

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }

        public static bool Equal(float a, float b)
        {
            return Math.Abs(a - b) < Epsilon;
        }

        /// <summary>
        /// Both ends are inside the range.
        /// </summary>
        public static bool InRange(float value, float min, float max)
        {
            return value >= min && value <= max;
        }

        public static int Sqr(int value)
        {
            return value * value;
        }
    }
}
