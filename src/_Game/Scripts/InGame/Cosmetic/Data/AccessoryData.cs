using _Game.Scripts.InGame.Features;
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
    }
}
