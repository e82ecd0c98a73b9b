/*
 * Shows a preview of the selected store item under a target parent and turns on its rotator. It
 * subscribes to the store manager's OnSelect event a hundredth of a second after Start, and
 * ShowCosmetic feeds the same handler directly. Each selection destroys the previous preview
 * before it creates the new one.
 */
namespace _Game.Scripts.InGame.Cosmetic.Controllers {
    using _Game.Scripts.InGame.Cosmetic.Data;
    using _Game.Scripts.InGame.StoreSystem;
    using _Game.Scripts.InGame.Utils;
    using UnityEngine;

    public class StoreCosmeticController : MonoBehaviour {
        [SerializeField] protected Transform targetParent;
        [SerializeField] private Rotator rotator;
        private GameObject _currentGameObject;

        private void Start() {
            // A StoreUIManager must be active by the time the call runs, since FindObjectOfType
            // skips inactive objects and the subscription then throws on null.
            Invoke(nameof(InvokedStart), 0.01f);
        }

        private void InvokedStart() {
            FindObjectOfType<StoreUIManager>().OnSelect += StoreUIManagerOnOnSelect;
        }

        /// <summary>
        /// Shows the item picked in a store tab.
        /// </summary>
        public void ShowCosmetic(CosmeticType cosmeticType, CosmeticData data) {
            StoreUIManagerOnOnSelect(data, cosmeticType == CosmeticType.Accessory);
        }

        private void StoreUIManagerOnOnSelect(CosmeticData data, bool isAccessory) {
            // A null selection leaves the current preview in place.
            if (data == null) return;
            if (_currentGameObject != null) {
                Destroy(_currentGameObject);
            }

            CreateCurrent(data.ShopBlueprint, isAccessory);
            rotator.enabled = true;
        }

        public GameObject CreateCurrent(GameObject blueprint, bool isAccessory = false) {
            _currentGameObject = Instantiate(blueprint, targetParent.transform.position,
                targetParent.transform.rotation, targetParent);

            // The prefab needs a direct child named for its kind; Find with a plain name looks
            // only at direct children and returns null otherwise, which throws here.
            _currentGameObject.transform.Find(isAccessory
                ? "accessory"
                : "trex_mini").localPosition = Vector3.zero;
            
            return _currentGameObject;
        }
    }
}
