// Stand-in for the haptics plug-in (NiceVibrations): each haptic prints one "[haptic]" line and vibrates nothing.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, RigidImpact, SoftImpact, None }
    public enum VibrationDevice { OFF, ON_IOS_7_OR_LOWER_ANDROID, ON_IOS_8_OR_HIGHER }

    public static class MMVibrationManager
    {
        /// <summary>
        /// This prints a line instead of making the device vibrate as NiceVibrations does.
        /// </summary>
        public static void Haptic(HapticTypes type)
        {
            if (HapticController.hapticsEnabled) UnityEngine.Engine.Write($"[haptic] {type}");
        }
    }

    public static class HapticController
    {
        public static bool hapticsEnabled { get; set; } = true;
        public static VibrationDevice DefaultVibrationDevice { get; set; } = VibrationDevice.ON_IOS_7_OR_LOWER_ANDROID;
    }
}
