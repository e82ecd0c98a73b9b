/*
 * Cosmetic special powers, Revive or Bonus; Revive is the default zero value.
 */
namespace _Game.Scripts.InGame.CosmeticSpecialPower
{
    public enum SpecialPower
    {
        Revive,
        Bonus
    }
}
