/*
 * Keeps the costume model under the target parent in step with the costume-change event, replacing
 * the held model with the catalogue's blueprint for the payload's name.
 */
namespace _Game.Scripts.InGame.Cosmetic.Controllers {
    using _Game.Scripts.InGame.Cosmetic.Data;
    using UnityEngine;

    public class CostumeController : CosmeticController {
        protected override void Init() {
            base.Init();
        }

        private void OnEnable() {
            EventManager.AddListener(InGameEventType.OnCostumeChange.ToString(),
                OnChangeAccessoryCostume);
        }

        private void OnDisable() {
            EventManager.RemoveListener(InGameEventType.OnCostumeChange.ToString(),
                OnChangeAccessoryCostume);
        }
        
        public GameObject GetBlueprint() {
            // Reads the manager cached by Init, so calling it before Start has run hits a null
            // field.
            return CosmeticManager.GetCurrentCostumeData().CosmeticBlueprint;
        }

        /// <summary>
        /// Prefab comes from the catalogue by name, not from the event payload.
        /// </summary>
        private void OnChangeAccessoryCostume(CostumeData data) {
            // Goes through the manager instance directly rather than the cached field, so it also
            // works for an event that arrives between OnEnable and Start.
            CurrentGameObject = CreateCurrent(CosmeticManager.Instance.GetSpecificCostumeData(data.Name).CosmeticBlueprint);
        }
    }
}
