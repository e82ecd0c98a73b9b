/*
 * Picks and builds an enemy's look. Init either uses the costume and accessory assigned in the
 * inspector or draws one of each at random. The draw comes from the player's obtained cosmetics,
 * or from every cosmetic when the remote unlock flag is on. CreateCosmetics replaces any earlier
 * model with the costume's body under modelRootTransform. It hangs the head prefab on the head
 * bone and the accessory on the right hand bone, then sets the layer of the dynamic-UV renderers.
 * Init raises OnEnemyCosmeticInit only after the model is built, so listeners see the new costume
 * and accessory in place.
 */
using System.Collections.Generic;
using System.Linq;
using _Game.Keys;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Data;
using IxneNia.Scripts;
using IOGame.IOCosmetic;
using UnityEngine;
using UnityEngine.Events;

namespace IOGame
{
    public class EnemyAICosmetic : MonoBehaviour
    {
        /// <summary>
        /// This is the parent under which the costume's body prefab is instantiated.
        /// </summary>
        [SerializeField] private Transform modelRootTransform;
        /// <summary>
        /// When true, costumeData and accessoryData are used as they are and no random draw
        /// happens.
        /// </summary>
        [SerializeField] private bool useSpecificCosmetic;

        [SerializeField]
        private CostumeData costumeData;

        [SerializeField]
        private AccessoryData accessoryData;

        private GameObject _currentModelGameObject;
        private CostumeData _currentCostumeData;
        private AccessoryData _currentAccessoryData;
        public event UnityAction<IOCostume, IOAccessory> OnEnemyCosmeticInit;

        /// <summary>
        /// Being expression-bodied, the remote value is read on each access, so the value at the
        /// moment Init runs decides which pool is drawn from.
        /// </summary>
        private bool IOUnlockAllCostumesForEnemies => PublisherExtension.GetRemoteBool(RemoteKeys.IOUnlockAllCostumesForEnemies, false);
        private bool _isInitialized = false;

        public void Init()
        {
            if (useSpecificCosmetic)
            {
                _currentCostumeData = costumeData;
                _currentAccessoryData = accessoryData;
            }
            else
            {
                var availableCostumes = new List<CostumeData>();
                var availableAccessories = new List<AccessoryData>();

                if (!IOUnlockAllCostumesForEnemies)
                {
                    // Obtained cosmetics are split by type into costumes and accessories; entries
                    // of any other type are ignored.
                    IOCosmeticManager.Instance.ObtainedCosmetics.ForEach(c =>
                    {
                        if (c is CostumeData costume)
                        {
                            availableCostumes.Add(costume);
                        }
                        else if (c is AccessoryData accessory)
                        {
                            availableAccessories.Add(accessory);
                        }
                    });

                    // The integer Random.Range excludes its upper bound, so with 3 costumes the
                    // index is 0, 1 or 2. Each pool must hold at least one item, since an empty
                    // list makes the index 0 out of range.
                    _currentCostumeData = availableCostumes[Random.Range(0, availableCostumes.Count)];
                    _currentAccessoryData = availableAccessories[Random.Range(0, availableAccessories.Count)];
                }
                else
                {
                    IOCosmeticManager.Instance.Cosmetics.ForEach(c =>
                    {
                        if (c is CostumeData costume)
                        {
                            availableCostumes.Add(costume);
                        }
                        else if (c is AccessoryData accessory)
                        {
                            availableAccessories.Add(accessory);
                        }
                    });

                    _currentCostumeData = availableCostumes[Random.Range(0, availableCostumes.Count)];
                    _currentAccessoryData = availableAccessories[Random.Range(0, availableAccessories.Count)];
                }
            }

            // The model is built before the event fires, so listeners that read layers or
            // animators find the new model.
            CreateCosmetics();

            OnEnemyCosmeticInit?.Invoke(_currentCostumeData.IOCostume, _currentAccessoryData.IOAccessory);

            _isInitialized = true;
        }

        private void CreateCosmetics()
        {
            GameObject HeadPrefab = _currentCostumeData.HeadPrefab;
            GameObject BodyPrefab = _currentCostumeData.BodyPrefab;
            GameObject AccessoryPrefab = _currentAccessoryData.AccessoryPrefab;

            // Calling Init again replaces the model. Destroy takes effect at the end of the frame,
            // so the old and new models briefly coexist.
            if (_currentModelGameObject != null)
            {
                Destroy(_currentModelGameObject);
                _currentModelGameObject = null;
            }

            _currentModelGameObject = Instantiate(BodyPrefab, modelRootTransform);
            // This is the body's first SkinnedMeshRenderer. Its material is swapped below when the
            // accessory does not use the base colour.
            SkinnedMeshRenderer smr = _currentModelGameObject.GetComponentInChildren<SkinnedMeshRenderer>();

            // If the body has no bone with this name, no head prefab is attached.
            Transform head = _currentModelGameObject.transform.FindAnyChild<Transform>("mixamorig:Head");

            if (head != null)
            {
                GameObject hairPack = Instantiate(HeadPrefab);
                // Setting transform.parent keeps the world pose, so the local position, rotation
                // and scale are reset to snap the prefab onto the bone.
                hairPack.transform.parent = head;
                hairPack.transform.localPosition = Vector3.zero;
                hairPack.transform.localRotation = Quaternion.identity;
                hairPack.transform.localScale = Vector3.one;
            }

            Transform rightHand = _currentModelGameObject.transform.FindAnyChild<Transform>("mixamorig:RightHand");

            if (rightHand != null)
            {
                // The accessory prefab is optional. Without one, no hand item is attached and the
                // body material is left unchanged.
                if (AccessoryPrefab != null)
                {
                    GameObject accessory = Instantiate(AccessoryPrefab);
                    accessory.transform.parent = rightHand;
                    accessory.transform.localPosition = Vector3.zero;
                    accessory.transform.localRotation = Quaternion.identity;
                    accessory.transform.localScale = Vector3.one;

                    if (!_currentAccessoryData.UseBaseColor)
                    {
                        // Assigning sharedMaterial sets the material reference directly rather
                        // than creating a per-renderer instance.
                        smr.sharedMaterial = _currentAccessoryData.Material;
                    }
                }
            }

            // The layer is chosen by the same rule as in EnemyAIAnimation: the costume's layer
            // when the accessory uses the base colour, otherwise the accessory's layer.
            SetAnimationLayerForCosmetics(_currentCostumeData.IOCostume, _currentAccessoryData.IOAccessory);
        }

        private void SetAnimationLayerForCosmetics(IOCostume costumeBase, IOAccessory accessoryBase) 
        {
            var outputList = IOCostumeHelper.CollectDynamicUVMeshRenderer(_currentModelGameObject).Select(m => m.gameObject).ToList();

            if (accessoryBase.UseBaseColor)
            {
                outputList.ForEach(g => g.layer = LayerMask.NameToLayer(costumeBase.LayerName));
            }
            else
            {
                outputList.ForEach(g => g.layer = LayerMask.NameToLayer(accessoryBase.LayerName));
            }
        }
    }
}
