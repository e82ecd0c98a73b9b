namespace _Game.Scripts.Managers
{
    public static class Constants
    {
        /// <summary>
        /// Player prefs keys of the two currency balances.
        /// </summary>
        public static class PrefKeys
        {
            public const string MoneyKey = "Money";
            public const string SoftMoneyKey = "SoftMoney";
        }
    }
}
