/*
 * Same shape as the fill-water upgrade: a duration and direct popup apply, with overrides that
 * only call base.
 */
using IxneNia.GenericSystems.GenericEnums;
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    /// <summary>
    /// Has no CreateAssetMenu attribute, so Unity's Create menu does not offer it.
    /// </summary>
    public class UpgradeLevelTest : UpgradeBase
    {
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
