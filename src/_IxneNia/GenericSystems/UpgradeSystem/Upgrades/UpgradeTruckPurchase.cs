using IxneNia.GenericSystems.GenericEnums;
using UnityEngine;
namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    /// <summary>
    /// The menu path places this asset under IxneNia/Upgrade in the Create menu, next to the other
    /// upgrade assets.
    /// </summary>
    [CreateAssetMenu(fileName = "UpgradeTruckPurchase", menuName = "IxneNia/Upgrade/UpgradeTruckPurchase")]
    public class UpgradeTruckPurchase : UpgradeBase
    {
        /// <summary>
        /// Defaults to Diamond for newly created assets. Assets saved earlier keep whatever value
        /// they already serialized.
        /// </summary>
        [SerializeField]
        private RewardedPopupButtonPurchaseType rewardedType = RewardedPopupButtonPurchaseType.Diamond;
        /// <summary>
        /// Surfaces the inspector value through the base-class contract, so each asset can choose
        /// its own purchase type.
        /// </summary>
        public override RewardedPopupButtonPurchaseType RewardedPopupPurchaseType => rewardedType;

        /// <summary>
        /// Serialized per asset. Its meaning comes from the base property it backs.
        /// </summary>
        [SerializeField]
        private int unlockCount;
        /// <summary>
        /// Overrides the base count with this asset's serialized value.
        /// </summary>
        public override int RewardedCountToUnlock => unlockCount;

        public override void ApplyUpgradeFromSave()
        {
        }

        public override void OnUpgraded()
        {
        }

        /// <summary>
        /// Public and not an override, so callers must hold an UpgradeTruckPurchase reference
        /// rather than an UpgradeBase.
        /// </summary>
        public void Purchase()
        {
        }
    }
}
