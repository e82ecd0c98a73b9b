/*
 * Computes the whole seconds left from a start time using Unity's game clock, truncated to whole
 * seconds, and formats a second count as minutes and seconds, so 125 becomes 02:05.
 */
namespace _Game.GenericSystems.ProgressSystem
{
    public static class TimeHelper
    {
        public static int GetRemainingDuration(int targetDuration, int startTime)
        {
            return targetDuration - ((int)UnityEngine.Time.time - startTime);
        }
        
        public static string ConvertSecondsToTimerString(int targetSeconds)
        { 
            var minutes = targetSeconds / 60;
            var seconds = targetSeconds % 60;
            return string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }
}
