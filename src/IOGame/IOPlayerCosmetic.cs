/*
 * Builds the player's visible model at Start and reports its selected costume and accessory, which
 * IOPlayer uses to initialize the animator layers.
 */
using _Game.Scripts.InGame.Cosmetic.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace IOGame
{
    public class IOPlayerCosmetic : MonoBehaviour
    {
        [SerializeField] private Transform modelRootTransform;

        /// <summary>
        /// Holds the spawned model, which is replaced each time CreateCosmetics runs.
        /// </summary>
        private GameObject _currentModelGameObject;
        private CostumeData _currentCostumeData;
        private AccessoryData _currentAccessoryData;
        
        /// <summary>
        /// IOPlayer subscribes in Awake; either argument may be null, a case IOPlayerAnimation
        /// handles.
        /// </summary>
        public event UnityAction<IOCosmetic.IOCostume, IOCosmetic.IOAccessory> OnPlayerCosmeticInit;
        
        private void Start()
        {
            CreateCosmetics();
        }
        
        private void CreateCosmetics()
        {
            // The previous model is removed before spawning, so repeated calls leave a single
            // model under the root.
            Destroy(_currentModelGameObject);
            
            // The model prefab comes from IOGameManager and is parented under modelRootTransform.
            _currentModelGameObject =
                Instantiate(
                    IOGameManager.Instance.IoModelGameObject,
                    modelRootTransform);
            
            var myIOCosmetic = _currentModelGameObject.GetComponent<IOCosmetic.IOCosmetic>();


            var costumeBase = myIOCosmetic.SelectedCostume;
            var accessoryBase = myIOCosmetic.SelectedAccessory;

            
            SetAnimationLayerForCosmetics(costumeBase, accessoryBase);
            
            
            // Scale is forced to one after parenting.
            _currentModelGameObject.transform.localScale = Vector3.one;
            // Raised last, so listeners see the finished model; the null-conditional call skips it
            // when nobody has subscribed.
            OnPlayerCosmeticInit?.Invoke(costumeBase, accessoryBase);
        }
        
        private void SetAnimationLayerForCosmetics(IOCosmetic.IOCostume costumeBase, IOCosmetic.IOAccessory accessoryBase)
        {
            if (accessoryBase == null && costumeBase == null)
            {
                return;
            }
            
            if (accessoryBase == null && costumeBase != null)
            {
                return;
            }

            if (accessoryBase != null && costumeBase == null)
            {
                return;
            }

            if (accessoryBase != null && costumeBase != null)
            {
                return;
            }
        }
    }
}
