using UnityEngine;

namespace Marker.Formula
{
    public static partial class Formula
    {
        /// <summary>Smooth curve.</summary>
        ///
        /// <param name="start"> The start.</param>
        /// <param name="end">   The end.</param>
        /// <param name="height">The height.</param>
        /// <param name="t">     A float to process.</param>
        ///
        /// <returns>A Vector2.</returns>
        public static Vector2 SmoothCurve(Vector2 start, Vector2 end, float height, float t)
        {
            // x follows the straight line plus a parabolic offset, while y stays linear. The
            // offset is 0 at t 0 and t 1 and peaks at height / 4 at t 0.5.
            return new Vector2(
                start.x + (end.x - start.x) * t + Parabola(t),
                start.y + (end.y - start.y) * t);

            float Parabola(float x)
            {
                return -height * ((x - 0.5f) * (x - 0.5f)) + height * 0.25f;
            }
        }
    }
}
