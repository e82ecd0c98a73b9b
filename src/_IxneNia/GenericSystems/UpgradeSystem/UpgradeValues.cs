/*
 * Holds the start income and extra level last written by UpgradeStart, shared statically and
 * zeroed by UpgradeManager.ResetUpgrades.
 */
namespace _IxneNia.GenericSystems.UpgradeSystem
{
    public static class UpgradeValues
    {
        public static float CurrentIncomeValue { get; private set; } = 0.0f;
        public static int CurrentLevelValue { get; private set; } = 0;
        
        public static void ChangeCurrentIncomeValue(float value)
        {
            CurrentIncomeValue = value;
        }

        public static void ChangeCurrentLevelValue(int value)
        {
            CurrentLevelValue = value;
        }
    }
}
