namespace _Game.Scripts.InGame.Cosmetic.Controllers {
    using _Game.Scripts.InGame.Cosmetic.Data;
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

        public GameObject GetBlueprint() {
            return CosmeticManager.GetCurrentBlueprintForAccessory();
        }

        /// <summary>
        /// Looks the code up in the database instead of using the payload's prefab, so the database
        /// entry wins.
        /// </summary>
        private void OnChangeAccessoryCostume(AccessoryData data) {
            CurrentGameObject = CreateCurrent(CosmeticManager.Database.Get<AccessoryData>(data.Code).prefab);
        }

        protected override GameObject CreateCurrent(GameObject blueprint) {
            return base.CreateCurrent(blueprint);
        }
    }
}
