using UnityEngine;

namespace LinearAlgebraHelper
{
    public static class DotHelper
    {
        /// <summary>
        /// The transform "you" checks for the transform "target" is in front of its line of sight within its own peripheral
        /// </summary>
        /// <param name="you">You are the transform</param>
        /// <param name="target">Target is the target you want to check if it's in the range of your line of sight.</param>
        /// <param name="canLogLine">if true, also logs the Angle and Position Values.</param>
        public static bool CheckInFront(this Transform you, Transform target, bool canLogLine = false)
        {
            // Normalized so the dot product is the cosine of the angle between forward and the
            // target direction.
            var direction = (target.position - you.position).normalized;
            // A dot of at least 0.5 means the target lies within 60 degrees of forward, a 120
            // degree cone. If both positions are the same, direction is zero, dot is 0, and the
            // result is false.
            var dot = Vector3.Dot(direction, you.forward);

            if (canLogLine)
            {
                Debug.Log(you.name + " To " + target.name + " Position Values : " + dot);
                Debug.Log(you.name + " To " + target.name + " angle: " + Vector3.Angle(direction, you.forward));
            }

            //pos values
            return dot >= 0.5;
        }

        /// <summary>
        /// The transform "you" checks for the transform "target" is in left its line of sight within its own peripheral
        /// </summary>
        /// <param name="you">You are the transform</param>
        /// <param name="target">Target is the target you want to check if it's in the range of your line of sight.</param>
        public static bool CheckInLeft(this Transform you, Transform target)
        {
            var direction = (target.position - you.position).normalized;
            // Example: forward (0,0,1) and direction (-1,0,0) give a cross of (0,-1,0). A negative
            // y therefore means left in Unity's y-up axes, and height is ignored.
            var crossProduct = Vector3.Cross(you.forward, direction);


            return crossProduct.y < 0;
        }

    }
}
