using System.Linq;
using _Game.Scripts.InGame.Cosmetic;

namespace _Game.Scripts.InGame.StoreSystem
{
    /// <summary>
    /// What the store knows of the player: whether in-app purchases are on and how many
    /// cosmetics are unlocked.
    /// </summary>
    public class PlayerInformationContainer
    {
        public static PlayerInformationContainer Instance { get; } = new PlayerInformationContainer();

        /// <summary>
        /// Nothing is sold for real money, so in-app purchases stay off.
        /// </summary>
        public bool InAppPurchaseEnabled => false;

        public bool ThreeSkinsUnlocked =>
            CosmeticManager.Instance.GetCostumeDataList().Count(x => x.IsUnlocked) +
            CosmeticManager.Instance.GetAccessoryDataList().Count(x => x.IsUnlocked) >= 3;

        /// <summary>
        /// The same information, asked for while picking an accessory unlocked by video.
        /// </summary>
        public PlayerInformationContainer GetAccessoryWithVideoInfo() => this;
    }
}
