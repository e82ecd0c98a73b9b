/*
 * Store cosmetic categories Skin, Costume and Accessory, with Skin as the default value.
 */
namespace  _Game.Scripts.InGame.StoreSystem
{
    public enum CosmeticType
    {
        Skin,
        Costume,
        Accessory
    }
}
