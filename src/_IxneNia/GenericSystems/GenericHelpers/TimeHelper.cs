/*
 * Timer helpers: remaining whole seconds since a start stamp, and hours:minutes:seconds text
 * wrapped in TextMeshPro mspace tags so digits keep a fixed width.
 */
using UnityEngine;

namespace _IxneNia.GenericSystems.GenericHelpers
{
    public static class TimeHelper
    {
        public static int GetRemainingDuration(int targetDuration, int startTime)
        {
            // With a target of 60, a start of 10 and Time.time 24.6 (rounded to 25), the result is
            // 60-15=45. It goes negative after the deadline.
            return targetDuration - (Mathf.RoundToInt(Time.time) - startTime);
        }

        public static string ConvertSecondsToTimerString(int targetSeconds)
        {
            // Hours are unpadded; minutes and seconds are padded to two digits.
            return $"<mspace=1em>{(targetSeconds / 3600):0}</mspace>:<mspace=1em>{((targetSeconds / 60) % 60):00}</mspace>:<mspace=1em>{(targetSeconds % 60):00}</mspace>";
        }

        /// <summary>
        /// Whole seconds as a timer string: 3725.4 gives 1:02:05.
        /// </summary>
        public static string GetTimeAsString(this float seconds) => ConvertSecondsToTimerString((int)seconds);
    }
}
