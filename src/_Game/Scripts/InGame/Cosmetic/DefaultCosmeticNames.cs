namespace _Game.Scripts.InGame.Cosmetic
{
    /// <summary>
    /// Names of the default costume and accessory assets, worn when nothing else is saved.
    /// </summary>
    public static class DefaultCosmeticNames
    {
        public const string Costume = "DefaultCostume";
        public const string Accessory = "DefaultAccessory";
    }
}
