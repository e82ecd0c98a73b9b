namespace _Game.Scripts.InGame.StoreSystem
{
    /// <summary>
    /// A skin can be taken for free until three cosmetics are unlocked.
    /// </summary>
    public static class FreeSkinRules
    {
        public static bool IsFreeCostumeAvailable() => !PlayerInformationContainer.Instance.ThreeSkinsUnlocked;

        public static bool IsFreeAccessoryAvailable() => !PlayerInformationContainer.Instance.ThreeSkinsUnlocked;
    }
}
