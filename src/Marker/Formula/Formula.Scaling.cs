using UnityEngine;

namespace Marker.Formula
{
    public static partial class Formula
    {
        /// <summary>Out Sine curve. Base value exponantially scales with formula.</summary>
        ///
        /// <param name="baseValue">  The base value.</param>
        /// <param name="currentLevel">The current level.</param>
        ///
        /// <returns>A float.</returns>
        public static float OutSine(float baseValue, float currentLevel)
        {
            // Example: baseValue 100 at level 1 gives 100 * sin(90°) * 1.02 / 100 = 1.02.
            return 
                (baseValue * Mathf.Sin((90 * currentLevel) * Mathf.Deg2Rad))
                * (currentLevel * 1.02f) / 100;
        }

        /// <summary>
        /// Square Root curve. Base value exponantially scales with formula.
        /// </summary>
        /// 
        /// <param name="baseValue">  The base value.</param>
        /// <param name="currentLevel">The current level.</param>
        ///
        /// <returns>A float.</returns>
        public static float SquareRoot(float baseValue, float currentLevel)
        {
            // Example: baseValue 100 at level 1 gives 100 * 1.02^(1/4) ≈ 100.5, plus 50 * 1.02 /
            // 50 = 1.02, about 101.5 in all.
            return baseValue * Mathf.Sqrt(Mathf.Sqrt(currentLevel * 1.02f))
                + ((baseValue / 2) * currentLevel * 1.02f) / 50;
        }

        /// <summary>This function maps x, from one range to another.</summary>
        ///
        /// <param name="x">    A double to process.</param>
        /// <param name="inMin">The in minimum.</param>
        /// <param name="inMax">The in maximum.</param>
        /// <param name="outMin">The out minimum.</param>
        /// <param name="outMax">The out maximum.</param>
        public static double Map(double x, double inMin, double inMax, double outMin, double outMax)
        {
            // Linear remap with no clamping. Example: 5 in [0, 10] maps to 50 in [0, 100]. If
            // inMin equals inMax, double division gives infinity or NaN instead of throwing.
            return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
        }

    }
}
