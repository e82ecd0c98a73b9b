using _IxneNia.Extensions;
using _IxneNia.GenericSystems.GenericEnums;
using _IxneNia.GenericSystems.RewardedSystem;
using _IxneNia.GenericSystems.RewardedSystem.ProcessorDatas;
using _IxneNia.GenericSystems.SoundSystem;
using _IxneNia.GenericSystems.UpgradeSystem.Cards;
using _IxneNia.SaveLoadSystem;
using _Project.Scripts.GameContents;
using _Project.Scripts.ScriptableData.UpgradeDatas;
using DG.Tweening;
using GDO.Manager;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Time = UnityEngine.Time;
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
