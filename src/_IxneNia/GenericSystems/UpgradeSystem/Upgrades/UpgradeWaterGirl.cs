/*
 * Upgrade asset whose OnUpgradeInit, OnUpgraded and ApplyUpgradeFromSave overrides and Fill method
 * all have empty bodies, and none of the overrides calls the base version, so calling them does
 * nothing.
 */
using UnityEngine;
namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    /// <summary>
    /// Creatable as an asset from the IxneNia/Upgrade menu.
    /// </summary>
    [CreateAssetMenu(fileName = "UpgradeWaterGirl", menuName = "IxneNia/Upgrade/UpgradeWaterGirl")]
    public class UpgradeWaterGirl : UpgradeBase
    {
        public override void OnUpgradeInit()
        {
        }

        public override void OnUpgraded()
        {
        }

        public void Fill()
        {
        }

        public override void ApplyUpgradeFromSave()
        {
        }
    }
}
