using _Game.Scripts.InGame.Features;
using IOGame.IOCosmetic;
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    [CreateAssetMenu(menuName = "CharacterResources/AccessoryData", fileName = "AccessoryData.asset", order = 4)]
    public class AccessoryData : CosmeticData
    {
        /// <summary>
        /// Set only in the asset. There is no setter in code.
        /// </summary>
        [SerializeField] private bool isCreated;
        public bool IsCreated => isCreated;

        public string AccessoryName => cosmeticName;
        public bool CurrentAccessory => IsSelected;
        public RuntimeAnimatorController animatorController;
        public AccessoryBase AccPrefab => cosmeticBlueprint.GetComponent<AccessoryBase>();
        [field: SerializeField] public Color AccessoryTintColor { get; private set; } = Color.white;

        /// <summary>
        /// The IO match's pieces: the accessory the player wears there, the model a rival holds
        /// and the material that dyes the rival's body unless the accessory keeps its base colour.
        /// </summary>
        [SerializeField] private IOAccessory ioAccessory;
        [SerializeField] private GameObject accessoryPrefab;
        [SerializeField] private Material material;
        public IOAccessory IOAccessory => ioAccessory;
        public GameObject AccessoryPrefab => accessoryPrefab;
        public Material Material => material;
        public bool UseBaseColor => ioAccessory.UseBaseColor;
    }
}
