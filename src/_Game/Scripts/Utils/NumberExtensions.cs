using UnityEngine;

namespace _Game.Scripts.Utils
{
    /// <summary>
    /// How the runner shows and scales its large values.
    /// </summary>
    public static class NumberExtensions
    {
        private static readonly string[] Letters = { "", "K", "M", "B", "T" };

        /// <summary>
        /// 950 stays "950", 1500 gives "1.5K" and 2000000 gives "2M".
        /// </summary>
        public static string GetNumberWithLetter(this long value)
        {
            var number = (double)value;
            var index = 0;
            while (System.Math.Abs(number) >= 1000 && index < Letters.Length - 1)
            {
                number /= 1000;
                index++;
            }
            return (index == 0 ? value.ToString() : number.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture)) + Letters[index];
        }

        /// <summary>
        /// The value's share of the max, clamped to 0..1.
        /// </summary>
        public static float NormalizeValue(this long value, long max) => max <= 0 ? 1f : Mathf.Clamp01((float)value / max);

        /// <summary>
        /// Seconds a value takes to fly home against the level's number: half a second up to six.
        /// </summary>
        public static float GetTimeForStackPerAmount6(this long value, long amount) => Mathf.Lerp(0.5f, 6f, value.NormalizeValue(amount));
    }

    public static class VelocityHelper
    {
        /// <summary>
        /// A travel speed for the distance, kept between the min and the max.
        /// </summary>
        public static float CalculateSpeed(float distance, float maxSpeed, float minSpeed) => Mathf.Clamp(distance, minSpeed, maxSpeed);
    }
}
