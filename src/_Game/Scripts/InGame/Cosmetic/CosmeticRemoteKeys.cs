/*
 * Holds the names that costume, accessory and end-of-level reward settings are looked up under;
 * the containers return matching literals.
 */
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;

namespace _Game.Scripts.InGame.Cosmetic
{
    public static class CosmeticRemoteKeys
    {
        public static readonly string CostumeKey = "Costume";
        public static readonly string AccessoryKey = "Accessory";
        public static readonly string EndGameRewardKey = "EndGameCostume";
    }
}
