/*
 * An upgrade with a configurable duration that tells the popup to skip and apply directly; its
 * overrides only pass through to UpgradeBase.
 */
using IxneNia.GenericSystems.GenericEnums;
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    [CreateAssetMenu(fileName = "UpgradeFillAllWater", menuName = "ScriptableObjects/Upgrades/UpgradeFillAllWater")]
    public class UpgradeFillAllWater : UpgradeBase
    {
        /// <summary>
        /// Exposed as UpgradeDuration.
        /// </summary>
        [SerializeField] private float duration;
        
        public override float UpgradeDuration => duration;
        public override PopupButtonInteractionType PopupButtonInteractionType => PopupButtonInteractionType.SkipAndDirectApply;

        public override void OnUpgradeInit()
        {
            base.OnUpgradeInit();
        }

        public override void OnUpgraded()
        {
            base.OnUpgraded();
        }

        public void Fill()
        {
        }

        public override void ApplyUpgradeFromSave()
        {
            base.ApplyUpgradeFromSave();
        }
    }
}
