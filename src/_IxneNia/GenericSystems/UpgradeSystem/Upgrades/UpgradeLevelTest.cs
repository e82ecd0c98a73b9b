using _Game.Scripts.Managers;
using _IxneNia.GenericSystems.GenericEnums;
using _IxneNia.Popup;
using DG.Tweening;
using UnityEngine;
using _IxneNia.Scripts.Extensions;

namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    /// <summary>
    /// This class has no CreateAssetMenu entry, so new assets of this type cannot be created from
    /// the asset menu.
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

        /// <summary>
        /// Fill has no body; upgrades of this type do nothing beyond the base class behaviour.
        /// </summary>
        public void Fill()
        {
        }

        public override void ApplyUpgradeFromSave()
        {
            base.ApplyUpgradeFromSave();
        }
    }
}
