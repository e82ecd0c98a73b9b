namespace _Game.Scripts.InGame.Cosmetic.Controllers {
    using _Game.Scripts.InGame.Cosmetic.Data;
    using _Game.Scripts.InGame.Features;
    using UnityEngine;

    /// <summary>
    /// Swaps the accessory model under targetParent whenever OnChangeAccessoryCostume is emitted.
    /// </summary>
    public class AccessoryController : CosmeticController {
        protected override void Init() {
            base.Init();
        }

        /// <summary>
        /// Listener is added and removed with enable state, so a disabled controller misses
        /// accessory changes sent meanwhile.
        /// </summary>
        private void OnEnable() {
            EventManager.AddListener(InGameEventType.OnChangeAccessoryCostume.ToString(),
                OnChangeAccessoryCostume);
        }

        private void OnDisable() {
            EventManager.RemoveListener(InGameEventType.OnChangeAccessoryCostume.ToString(),
                OnChangeAccessoryCostume);
        }

        /// <summary>
        /// An accessory that placed itself on the player is the one the next change replaces.
        /// </summary>
        public void AddAccessories(AccessoryData data, AccessoryBase accessory) {
            CurrentGameObject = accessory.gameObject;
        }

        public GameObject GetBlueprint() {
            return CosmeticManager.GetCurrentAccessoryData().CosmeticBlueprint;
        }

        /// <summary>
        /// Looks the name up in the catalogue instead of using the payload's prefab, so the
        /// catalogue entry wins.
        /// </summary>
        private void OnChangeAccessoryCostume(AccessoryData data) {
            CurrentGameObject = CreateCurrent(CosmeticManager.Instance.GetSpesificAccessoryData(data.Name).CosmeticBlueprint);
            CurrentGameObject.GetComponent<AccessoryBase>().Init();
        }

        protected override GameObject CreateCurrent(GameObject blueprint) {
            return base.CreateCurrent(blueprint);
        }
    }
}
