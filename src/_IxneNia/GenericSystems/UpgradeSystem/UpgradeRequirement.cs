using System;
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem
{
    /// <summary>
    /// What an upgrade card asks before the next level: ads (CountRequirement), money
    /// (PriceRequirement), money and a timer (TimeRequirement), or nothing the card can give
    /// (ByRequirement).
    /// </summary>
    [Serializable]
    public abstract class UpgradeRequirement
    {
        public UpgradeBase Upgrade { get; set; }

        /// <summary>
        /// The timer settings; a requirement without a timer answers the empty ones.
        /// </summary>
        public TimeRequirement TimeRequirement => this as TimeRequirement ?? TimeRequirement.None;
    }

    [Serializable]
    public class CountRequirement : UpgradeRequirement
    {
        public int AdRequirement;
    }

    /// <summary>
    /// The price is the upgrade's cost for its current level.
    /// </summary>
    [Serializable]
    public class PriceRequirement : UpgradeRequirement
    {
        public int Price => Upgrade.CurrentCostInt;
    }

    [Serializable]
    public class TimeRequirement : PriceRequirement
    {
        public static readonly TimeRequirement None = new TimeRequirement();

        public bool RewardedSpeedUp;
        public bool OpenNextCardOnFinished;
        public Transform BadgeTargetTransform;
        public Material SliderRootImageMaterial;
        [SerializeField] private float targetTimerSeconds;

        public TimeSpan TargetTimerDuration => TimeSpan.FromSeconds(targetTimerSeconds);
    }

    [Serializable]
    public class ByRequirement : UpgradeRequirement
    {
    }
}
