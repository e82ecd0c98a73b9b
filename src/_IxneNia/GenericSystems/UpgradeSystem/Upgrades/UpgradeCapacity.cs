/*
 * An upgrade asset that, each time it is bought or restored from a save, evaluates a curve at the
 * current level and writes the result into one of three static game settings, chosen in the
 * inspector.
 */
using System.Collections.Generic;
using _Game.Scripts.InGame.FireScripts;
using _Game.Scripts.InGame.ObjectScripts;
using _Game.Scripts.InGame.UnitScripts;
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    [CreateAssetMenu(fileName = "UpgradeCapacity", menuName = "ScriptableObjects/Upgrades/UpgradeCapacity")]
    public class UpgradeCapacity : UpgradeBase
    {
        private enum CapacityTargets
        {
            WaterTruckCapacity,
            FiremanCount,
            VolunteerWaitCount
        }

        [Header("Upgrade Capacity Settings")]
        [SerializeField] private AnimationCurve capacityCurve;
        /// <summary>
        /// Mathf.RoundToInt sends halves to the even neighbour: 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        [SerializeField] private bool roundToInt;
        [SerializeField] private CapacityTargets capacityTarget;
        
        [SerializeField] private bool migrate;
        [SerializeField] private List<string> migrateKeyList;

        public override void OnUpgradeInit()
        {
            base.OnUpgradeInit();
        }

        public override void OnUpgraded()
        {
            base.OnUpgraded();
            
            // Runs after base, reading CurrentUpgradeLevel as base leaves it.
            Upgrade();
        }

        public override void ApplyUpgradeFromSave()
        {
            base.ApplyUpgradeFromSave();
            
            Upgrade();
        }

        public void Upgrade()
        {
            // The target is overwritten rather than added to, so applying twice at the same level
            // gives the same result; with a curve value of 1.6, rounding writes 2 and no rounding
            // writes 1.6.
            switch (capacityTarget)
            {
                case CapacityTargets.WaterTruckCapacity:
                    WaterTruckBC.CapacityMultiplier = 
                        roundToInt ? 
                            Mathf.RoundToInt(capacityCurve.Evaluate(CurrentUpgradeLevel)) : 
                            capacityCurve.Evaluate(CurrentUpgradeLevel);
                    break;
                case CapacityTargets.FiremanCount:
                    FireManager.ExtraFiremanCount = 
                        roundToInt ? 
                            Mathf.RoundToInt(capacityCurve.Evaluate(CurrentUpgradeLevel)) : 
                            capacityCurve.Evaluate(CurrentUpgradeLevel);
                    break;
                case CapacityTargets.VolunteerWaitCount:
                    WaveContainer.VolunteerWaitCount = 
                        roundToInt ? 
                            Mathf.RoundToInt(capacityCurve.Evaluate(CurrentUpgradeLevel)) :
                            capacityCurve.Evaluate(CurrentUpgradeLevel);
                    break;
            }
        }
    }
}
