/*
 * Serializable upgrade record holding a key name, level, purchase count, per-level cost, current
 * cost and an active flag.
 */
using System;

namespace _IxneNia.GenericSystems.UpgradeSystem
{
    [Serializable]
    public class UpgradeSaveData
    {
        public string upgradeKeyName;
        public int upgradeLevel;
        public int upgradePurchaseCount;
        public int upgradeCostPerLevel;
        public float upgradeCost;
        public bool isActive;
    }
}
