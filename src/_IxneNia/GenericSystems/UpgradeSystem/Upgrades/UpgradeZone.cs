/*
 * Upgrade asset for a zone with an inspector open flag readable through IsOpen. Its cost, init,
 * save-restore and upgrade overrides have empty bodies and don't call the base versions.
 */
using TMPro;
using UnityEngine;
namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    [CreateAssetMenu(fileName = "UpgradeZone", menuName = "IxneNia/Upgrade/UpgradeZone")]
    public class UpgradeZone : UpgradeBase
    {
        [Header("Zone Settings")]
        [SerializeField]
        private bool isOpen;
        /// <summary>
        /// Read-only from code; only the serialized value sets it.
        /// </summary>
        public bool IsOpen => isOpen;

        private int _oldCurrentCost;
        private bool _oldIsPurchased;
        private bool _oldIsOpen;
        private bool _isMigrated;

        public override void CalculateCost()
        {
        }

        public override void OnUpgradeInit()
        {
        }

        public override void ApplyUpgradeFromSave()
        {
        }

        public override void OnUpgraded()
        {
        }
    }
}
