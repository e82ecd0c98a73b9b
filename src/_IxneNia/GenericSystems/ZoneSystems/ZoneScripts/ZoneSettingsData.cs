/*
 * Holds four float timing values for zones as a shared ScriptableObject asset, set in the editor
 * and exposed only through read-only properties.
 */
using UnityEngine;

namespace _IxneNia.GenericSystems.ZoneSystems.ZoneScripts
{
    [CreateAssetMenu(fileName = "ZoneSettings", menuName = "ZoneSystems/Create ZoneSettings", order = 0)]
    public class ZoneSettingsData : ScriptableObject
    {
        [SerializeField, Header("How much time does a zone take to unlock automatically")]
        private float spendMoneyTimeThreshold;
        [SerializeField]
        private float delayZoneTickDuration;
        [SerializeField]
        private float directOpenDelayDuration;
        [SerializeField]
        private float delayedOnEnableDuration;

        /// <summary>
        /// Only getters are exposed, so at runtime every component that references the same asset
        /// reads the same values.
        /// </summary>
        public float SpendMoneyTimeThreshold => spendMoneyTimeThreshold;

        public float DelayZoneTickDuration => delayZoneTickDuration;

        public float DirectOpenDelayDuration => directOpenDelayDuration;

        public float DelayedOnEnableDuration => delayedOnEnableDuration;
    }
}
