/*
 * Generic clamping and linear range mapping for doubles, used by TTS to turn its stored rate into
 * the System.Speech rate scale and to bound the settings.
 */
using System;

namespace TTS
{
    public static class MathHelper
    {
        public static T Clamp<T>(T value, T min, T max)
            where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            else if (value.CompareTo(max) > 0)
                return max;
            else
                return value;
        }

        /// <summary>
        /// Maps value to its fraction of [min, max]; equal bounds divide by zero and give infinity
        /// or NaN.
        /// </summary>
        public static double Normalize(double value, double min, double max)
        {
            var result = (value - min) / (max - min);

            return result;
        }

        public static double Denormalize(double value, double min, double max)
        {
            var result = value * (max - min) + min;

            return result;
        }

        /// <summary>
        /// Maps value from [min1, max1] to [min2, max2] linearly, without clamping: rate 1.0 from
        /// [0.5, 1.5] to [-10, 10] gives 0.5, then 0.5 * 20 - 10 = 0.
        /// </summary>
        public static double NormalizeScaled(
            double value,
            double min1,
            double max1,
            double min2,
            double max2)
        {
            return Denormalize(Normalize(value, min1, max1), min2, max2);
        }
    }
}
