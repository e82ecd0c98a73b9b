/*
 * Builds the player's IO model when it wakes: the chosen costume is instantiated under this
 * object, and the chosen accessory under the costume's accessory root.
 */
using _Game.Scripts.InGame.Cosmetic;
using UnityEngine;

namespace IOGame.IOCosmetic
{
    /// <summary>
    /// The player's IO model: it wears the costume and accessory the player chose.
    /// </summary>
    public class IOCosmetic : MonoBehaviour
    {
        public IOCostume SelectedCostume { get; private set; }
        public IOAccessory SelectedAccessory { get; private set; }

        /// <summary>
        /// The costume has to be instantiated before the accessory, because the accessory's parent
        /// is the costume's AccessoryRoot. IOCosmeticManager.Instance must already be set when this
        /// Awake runs.
        /// </summary>
        private void Awake()
        {
            var costume = IOCosmeticManager.Instance.GetPlayerCostumeData();
            var accessory = IOCosmeticManager.Instance.GetPlayerAccessoryData();
            SelectedCostume = Instantiate(costume.IOCostume, transform);
            SelectedCostume.Initialize(costume);
            SelectedAccessory = Instantiate(accessory.IOAccessory, SelectedCostume.AccessoryRoot);
            SelectedAccessory.Initialize(accessory);
        }
    }
}
