/*
 * Runs a wearable accessory that, once unlocked, drives a costume's animator through its own layer
 * weights and particle effects, and also serves as the offer shown in a rewarded popup. Init
 * fetches the runtime data from the cosmetic manager by name. Start does nothing on hyper levels
 * or when that data is locked; otherwise it may clone this object onto each spawn root, hand each
 * clone to SetMultiple, and register with the accessory controller. SetMultiple binds the costume
 * animator and copies effects and child accessories under the costume, and Kill later zeroes the
 * weights and destroys what was made. Init must run before anything reads AccData.
 */
using System;
using System.Collections.Generic;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Controllers;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Managers;
using IxneNia.GenericSystems.GenericEnums;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using UnityEngine;

namespace _Game.Scripts.InGame.Features
{
    public partial class AccessoryBase : MonoBehaviour, IPopupOffer
    {
        /// <summary>
        /// Serialized data supplies the lookup name and the animator controller; AccData holds
        /// whatever the cosmetic manager returns for that same name.
        /// </summary>
        [SerializeField] private AccessoryData accData;
        [SerializeField] private bool useMultiple;
        [SerializeField] private List<Transform> multipleSpawnRootList;
        [SerializeField] private List<AnimationLayerData> layerDataList;
        [SerializeField] private AnimationLayerData ioLayerData;
        [SerializeField] private Animator accAnimator;
        [SerializeField] private Vector3 rotateOffset = Vector3.zero;

        /// <summary>
        /// The model the runner's player wears for this accessory.
        /// </summary>
        public GameObject targetPrefab;

        public AccessoryData AccData { get; private set; }
        
        public List<AnimationLayerData> LayerDataList => layerDataList;
        private CosmeticManager CosmeticManager => CosmeticManager.Instance;
        private Player Player => Player.Instance;
        public Animator AccAnimator => accAnimator;
        public Vector3 RotateOffset => rotateOffset;
        public AnimationLayerData IOLayerData => ioLayerData;

        private bool _isInitialized;
        /// <summary>
        /// Objects this instance spawned, destroyed together in Kill; Start adds clones here, but
        /// SetMultiple replaces the list with a new one.
        /// </summary>
        private List<GameObject> _childRef = new List<GameObject>();

        public Action OnDeclinedAction;
        public Action OnClaimedAction;
        public Action OnRewardedFinishedAction;
        public Action OnUnlockedAction;


        public void Init()
        {
            // Guard so repeated calls look the data up only once per instance.
            if (_isInitialized) return;
            _isInitialized = true;
            
            AccData = CosmeticManager.GetSpesificAccessoryData(accData.Name);
        }


        private void Start()
        {
            // Hyper levels skip spawning and controller registration entirely.
            if(LevelManager.Instance.CurrentLevel.levelType == LevelType.Hyper)
            {

                return;
            }

            if (!AccData.IsUnlocked) return;
            Debug.Break();
            if (useMultiple)
            {
                List<GameObject> copyList = new List<GameObject>();

                for (int i = 0; i < multipleSpawnRootList.Count; i++)
                {
                    // Each clone copies this whole GameObject, this component included, parented
                    // to its root with the root's rotation plus rotateOffset; three roots give
                    // three clones.
                    GameObject copy = Instantiate(gameObject, multipleSpawnRootList[i].position,
                        multipleSpawnRootList[i].rotation * Quaternion.Euler(rotateOffset), multipleSpawnRootList[i]);
                    _childRef.Add(copy);
                    AccessoryBase copyAcc = copy.GetComponent<AccessoryBase>();
                    copyAcc.Init();
                    copyAcc.SetMultiple(Player.MainCollectable.CurrentCostumeBase);
                    // Clearing the slot marks the root as used, and Kill skips null entries.
                    multipleSpawnRootList[i] = null;

                    copyList.Add(copy);

                    // Only the last clone keeps its pool component, and this original loses its
                    // own; with three roots, clones 0 and 1 lose it and clone 2 keeps it.
                    if (i != multipleSpawnRootList.Count - 1) Destroy(copy.GetComponent<_WorldObjectPool.CustomPool_.PoolObject>());
                    else Destroy(GetComponent<_WorldObjectPool.CustomPool_.PoolObject>());
                }

                // Clones are activated only after the loop, so every one is set up before any
                // becomes active.
                foreach (var copy in copyList) copy.SetActive(true);
            }

            FindObjectOfType<AccessoryController>().AddAccessories(AccData, this);
        }

        /// <summary>
        /// Binds this accessory to the costume's main animator by swapping in the accessory's
        /// controller and applying its layer weights, then copies effects and child accessories
        /// under the costume's visible root and raises OnUnlockedAction last.
        /// </summary>
        public void SetMultiple(CostumeBase costumeBase)
        {
            accAnimator = costumeBase.MainAnimator;
            accAnimator.runtimeAnimatorController = accData.animatorController;

            LayerAssign();

            _childRef = new List<GameObject>();

            // Only particle systems on this object itself are copied, not those on children; each
            // copy keeps the source local position and takes rotateOffset as its local rotation.
            var comps = transform.GetComponents<ParticleSystem>();

            foreach (var con in comps)
            {
                var particle = Instantiate(con, costumeBase.VisibleRoot.transform.position, Quaternion.identity);
                particle.transform.SetParent(costumeBase.VisibleRoot);
                particle.transform.localPosition = con.transform.localPosition;
                particle.gameObject.SetActive(true);
                particle.transform.localRotation = Quaternion.Euler(rotateOffset);
            }

            var multipleAcc = transform.GetComponent<AccessoryMultiple>();
            if (multipleAcc != null)
            {
                // Each child of the AccessoryMultiple holder is cloned under the visible root and
                // must carry its own AccessoryBase, which shares this animator but applies its own
                // controller and layer weights.
                for (int i = 0; i < multipleAcc.transform.childCount; i++)
                {
                    Transform child = multipleAcc.transform.GetChild(i);

                    GameObject childClone = Instantiate(child.gameObject);
                    childClone.transform.SetParent(costumeBase.VisibleRoot);
                    childClone.transform.localPosition = child.localPosition;

                    childClone.SetActive(true);

                    var childCloneAcc = childClone.GetComponent<AccessoryBase>();
                    childCloneAcc.Init();
                    childCloneAcc.accAnimator = accAnimator;
                    // Because all children share one animator, the controller assigned last
                    // replaces the one set above.
                    childCloneAcc.accAnimator.runtimeAnimatorController = childCloneAcc.AccData.animatorController;
                    childCloneAcc.LayerAssign();
                    childCloneAcc.transform.localRotation = Quaternion.Euler(rotateOffset);



                    // Tracked so Kill removes the child clones.
                    _childRef.Add(childClone);
                }
            }

            OnUnlockedAction?.Invoke();
        }

        /// <summary>
        /// Destroys the tracked clones, zeroes this accessory's layer weights and clears the
        /// animator controller, then destroys this object or, in multiple mode, the remaining spawn
        /// roots.
        /// </summary>
        public void Kill()
        {
            Debug.LogError($"{transform.name}  - Killed");
            if (_childRef != null && _childRef.Count > 0)
            {
                foreach (var child in _childRef)
                    if (child != null)
                        Destroy(child);

                _childRef.Clear();
            }

            if (accAnimator != null)
            {
                // Weights go to 0 for the same layers that LayerAssign set.
                for (int i = 0; i < layerDataList.Count; i++)
                    accAnimator.SetLayerWeight(layerDataList[i].layer, 0);

                accAnimator.runtimeAnimatorController = null;
            }
            
            // Pushes transform changes to physics at once, so colliders match before the objects
            // are destroyed.
            Physics.SyncTransforms();


            if (gameObject == null) return;

            if (!useMultiple)
            {
                Destroy(gameObject);
                return;
            }

            // Walks roots from last to first; roots cleared in Start are skipped, root 0 is
            // destroyed whole, and the others only lose their AccessoryBase.
            for (int i = multipleSpawnRootList.Count - 1; i >= 0; i--)
            {
                if (multipleSpawnRootList[i] == null) continue;
                GameObject childRootGO = multipleSpawnRootList[i].gameObject;
                if (i != 0) Destroy(childRootGO.GetComponent<AccessoryBase>());
                else Destroy(childRootGO);
            }
        }

        /// <summary>
        /// Sets this accessory's layer weights on the animator it drives.
        /// </summary>
        public void LayerAssign()
        {
            for (int i = 0; i < layerDataList.Count; i++)
                accAnimator.SetLayerWeight(layerDataList[i].layer, layerDataList[i].weight);
        }

        /// <summary>
        /// Plays the accessory's effects, as when it lands on the costume.
        /// </summary>
        public void PlayReverseVFX()
        {
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>()) particle.Play();
        }

        public string GetOfferName() => accData.Name;

        public void Claim()
        {
            OnClaimedAction?.Invoke();
        }

        #region ABSTDUCT POPUP

        /// <summary>
        /// Reads the looked-up data, so Init must have run.
        /// </summary>
        public Sprite GetOfferSprite() => AccData.CosmeticSprite;

        public Action OnOfferDeclinedAction() => OnDeclinedAction;

        public Action OnOfferClaimedAction() => OnClaimedAction;

        public Action OnOfferRewardedFinishedAction() => OnRewardedFinishedAction;

        /// <summary>
        /// The unlock-rewarded end reuses the decline callback.
        /// </summary>
        public Action OnOfferUnlockRewardedEndAction() => OnDeclinedAction;

        public GameObject GetMyGameObject() => gameObject;

        public int GetDuration() => 5;

        public RewardedPopupButtonPurchaseType GetRewardedPopupPurchaseType() =>
            RewardedPopupButtonPurchaseType.EXTRAMONEY;

        public int GetRewardedCountToUnlock() => 0;

        public bool CanPurchaseWithMoney() => true;

        /// <summary>
        /// The price comes from the looked-up data rather than the serialized asset.
        /// </summary>
        public int GetPurchaseMoneyAmount() => AccData.Cost;

        #endregion
    }
}
