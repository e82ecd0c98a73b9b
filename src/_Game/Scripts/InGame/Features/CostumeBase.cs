/*
 * Represents one wearable costume in the scene, built from a costume data asset, a set of
 * renderers, an accessory root and a skeleton root. Init runs once to spawn the default accessory
 * and raise the skeleton. Start then binds the skeleton to the player's bones and switches off the
 * costume's own Animator. The two UpdateCostumeRenderers overloads push a progress value and a
 * gradient colour into every renderer's material after a tweened delay, and ChangeAcc swaps
 * accessories with short move and spin tweens. The class also acts as a popup offer, reporting its
 * name, sprite, callbacks and fixed purchase terms, and unlocking itself through the cosmetic
 * manager on Claim.
 */
using System;
using System.Collections.Generic;
using _Game.Scripts.Helpers;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.Managers;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.InGame.Utils;
using IxneNia.GenericSystems.GenericEnums;
using IxneNia.GenericSystems.PopupSystem;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.Features
{
    public class CostumeBase : MonoBehaviour, IPopupOffer
    {
        /// <summary>
        /// Init copies this into CurrentCostumeData, so before Init runs, AdjustAnimations passes
        /// null costume data to the cosmetic manager.
        /// </summary>
        [SerializeField] private CostumeData costumeData;
        [SerializeField] private List<Renderer> rendererList;
        [SerializeField] private Animator mainAnimator;
        [SerializeField] private TextMeshProUGUI textField;
        [SerializeField] private TextMeshPro scoreText;
        [SerializeField] private Transform textBaseRoot;
        [SerializeField] private Transform textUpRoot;
        [SerializeField] private Transform textForwardRoot;
        [SerializeField] private AccRoot accRoot;
        [SerializeField] private SkeletonRoot skeletonRoot;
        [SerializeField] private List<AnimationLayerData> defaultAnimationLayers;
        [SerializeField] private ParticleSystem changeParticle;
        [SerializeField] private Renderer modelRenderer;
        [SerializeField] private GameObject explodedModel;

        /// <summary>
        /// What the runner's player takes from a costume: its model, materials and gradients.
        /// </summary>
        public GameObject targetPrefab;
        public Material bodyMaterial;
        public Material symbolMaterial;
        public bool defaultGradientOverride;
        public List<GradientData> defaultGradients;
        public List<GradientData> negativeGradients;
        
        public List<Renderer> RendererList => rendererList;
        public Animator MainAnimator => mainAnimator;
        public TextMeshProUGUI TextField => textField;
        public Transform TextBaseRoot => textBaseRoot;
        public Transform TextUpRoot => textUpRoot;
        public Transform TextForwardRoot => textForwardRoot;
        
        public AccessoryBase CurrentAcc { get; set; }
        public CostumeStates CurrentCostumeState { get; private set; }
        public CostumeData CurrentCostumeData { get; private set; }
        private CosmeticManager CosmeticManager => CosmeticManager.Instance;
        private Player Player => Player.Instance;
        /// <summary>
        /// Guards Init so that repeated calls neither spawn a second default accessory nor add
        /// YOffset to the skeleton position again.
        /// </summary>
        private bool _isInitialized;

        public AccRoot AccRoot => accRoot;
        
        /// <summary>
        /// The IPopupOffer getters below return these delegates as they are, so each one is null
        /// until a caller assigns it.
        /// </summary>
        public Action OnDeclinedAction;
        public Action OnClaimedAction;
        public Action OnRewardedFinishedAction;
        public Action OnUnlockedAction;
        public float IncreaseScorePercent => 100f;
        public List<AnimationLayerData> DefaultAnimationLayers => defaultAnimationLayers;
        public SkeletonRoot SkeletonRoot { get => skeletonRoot; set => skeletonRoot = value; }
        public ParticleSystem ChangeParticle => changeParticle;
        public TextMeshPro ScoreText => scoreText;
        public Renderer ModelRenderer => modelRenderer;
        public Transform VisibleRoot => transform;
        public GameObject ExplodedModel => explodedModel;

        public enum CostumeStates
        {
            Idle = 0,
            Run,
            Bonus
        }

        /// <summary>
        /// Only the first call has any effect. For example, with a YOffset of 0.5 the skeleton
        /// root's local y rises by 0.5 once, however often Init is called.
        /// </summary>
        public void Init()
        {
            if (!_isInitialized)
            {
                CurrentCostumeData = costumeData;
                CurrentAcc = Instantiate(costumeData.DefaultAccessoryData.AccPrefab, accRoot.transform);
                accRoot.SetAccRoot(CurrentAcc);
                skeletonRoot.transform.localPosition += Vector3.up * costumeData.YOffset;
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Player.Instance and its PlayerHolder must exist by this point, because the skeleton
        /// takes its bone references from the player's skeleton.
        /// </summary>
        private void Start()
        {
            SkeletonRoot.enabled = true;
            SkeletonRoot.SetBoneReference(Player.PlayerHolder.SkeletonRoot.BoneRef);
            mainAnimator.enabled = false;
        }

        /// <summary>
        /// Renderers are only disabled here, and both UpdateCostumeRenderers overloads enable them
        /// again when their delayed callback runs.
        /// </summary>
        public void HideAllMesh()
        {
            rendererList.ForEach(x => x.enabled = false);
        }

        /// <summary>
        /// The percent is first capped at maxScale and then clamped to the range 0 to maxScale for
        /// the shader Progress value, which is tweened over the given duration. The colour is read
        /// from the gradient at percent divided by maxScale. For example, percent 3 with maxScale 2
        /// caps to 2, so Progress goes to 2 and the colour is read at 1.0.
        /// </summary>
        public void UpdateCostumeRenderers(float percent, float maxScale, GradientData gradientData, float duration = 0f, float delay = 0f)
            {
                if (percent > maxScale)
                    percent = maxScale;

                // The lambda captures the arguments, so each call schedules its own delayed
                // update, and calls made in quick succession each apply in turn.
                DOVirtual.DelayedCall(delay, () =>
                {
                    foreach (var item in rendererList)
                    {
                        item.enabled = true;
                        float clampedPercent = Mathf.Clamp(percent, 0, maxScale);
                        // Renderer.material gives each renderer its own material instance, so
                        // these values change only this costume and not the shared asset.
                        item.material.DOFloat(clampedPercent, ShaderPropertyReferences.Progress, duration);
                        var color = gradientData.Gradient.Evaluate(percent / maxScale);
                        item.material.SetColor(ShaderPropertyReferences.Color, color);
                    }

                    if (!ShaderPropertyReferences.IsInitialized)
                    {
                        ShaderPropertyReferences.Initialize();
                    }
                });
            }

            /// <summary>
            /// This overload caps the percent at GameData.OverDoseScale, but it clamps Progress and
            /// scales the colour by MaxScale, with a fixed delay and duration of 0.2 seconds. For
            /// example, with OverDoseScale 1.5, MaxScale 1 and percent 2, the percent caps to 1.5,
            /// Progress tweens to 1, and the gradient is read at 1.5.
            /// </summary>
            public void UpdateCostumeRenderers(float percent)
            {
                if (percent > GameManager.Instance.GameData.OverDoseScale)
                    percent = GameManager.Instance.GameData.OverDoseScale;
            
                DOVirtual.DelayedCall(.2f, () =>
                {
                    foreach (var item in rendererList)
                    {
                        item.enabled = true;
                        float clampedPercent = Mathf.Clamp(percent, 0, GameManager.Instance.GameData.MaxScale);
                        item.material.DOFloat(clampedPercent, ShaderPropertyReferences.Progress, 0.2f);
                        var color = GameManager.Instance.GameData.GradientData.Gradient.Evaluate(percent /
                            GameManager.Instance.GameData.MaxScale);
                        item.material.SetColor(ShaderPropertyReferences.Color, color);
                    }
                
                    if (!ShaderPropertyReferences.IsInitialized)
                    {
                        ShaderPropertyReferences.Initialize();
                    }
                });
            }

            /// <summary>
            /// The outgoing accessory rises to local y 3 while spinning 720 degrees on its local
            /// axis, and it is destroyed when that 0.5-second move completes. The new accessory
            /// starts at y 2 and drops to zero while turning 360 degrees in world space.
            /// </summary>
            public void ChangeAcc(AccessoryBase targetAcc)
            {
                // CurrentAcc is read when this call fires after one second, and by then it refers
                // to the newly instantiated accessory.
                DOVirtual.DelayedCall(1f, () =>
                {
                    CurrentAcc.PlayReverseVFX();
                });

                // The move and its OnComplete act on the outgoing accessory, held before
                // CurrentAcc is reassigned.
                var outgoingAcc = CurrentAcc;
                CurrentAcc.transform.DOLocalMove(new Vector3(0, 3f, 0f), 0.5f).OnComplete(() =>
                {
                    Destroy(outgoingAcc.gameObject);
                });
                CurrentAcc.transform.DORotate(new Vector3(0f, 720f, 0f), 0.5f, RotateMode.LocalAxisAdd);

                // The new accessory is registered with accRoot before its transform is reset, so
                // the scale and rotation assignments below override whatever the prefab carried.
                CurrentAcc = Instantiate(targetAcc, accRoot.transform);
                accRoot.SetAccRoot(CurrentAcc);
                CurrentAcc.transform.localPosition = new Vector3(0, 2f, 0f);
                CurrentAcc.transform.DOLocalMove(Vector3.zero, 0.5f);

                CurrentAcc.transform.localScale = Vector3.one;
                CurrentAcc.transform.localRotation = Quaternion.Euler(Vector3.zero);

                CurrentAcc.transform.DORotate(new Vector3(0, 360f, 0), .5f,
                    RotateMode.WorldAxisAdd);
            }

            /// <summary>
            /// The state is stored before the animations are adjusted, and the cosmetic manager
            /// receives the current accessory along with the costume data.
            /// </summary>
            public void ChangeCostumeState(CostumeStates targetState)
            {
                CurrentCostumeState = targetState;
                AdjustAnimations(targetState);
            }
            
            public void AdjustAnimations(CostumeStates targetState)
            {
                CosmeticManager.AdjustAnimationsByCostumeData(CurrentCostumeData, targetState, CurrentAcc);
            }

            public string GetOfferName()
            {
                return costumeData.CostumeName;
            }

            /// <summary>
            /// Claiming first reapplies the animations for the stored state, then unlocks this
            /// costume's data in the cosmetic manager.
            /// </summary>
            public void Claim()
            {
                ChangeCostumeState(CurrentCostumeState);
                CosmeticManager.UnlockCostume(costumeData);
            }

            public Sprite GetOfferSprite()
            {
                return costumeData.CosmeticSprite;
            }

            public Action OnOfferDeclinedAction()
            {
                return OnDeclinedAction;
            }

            public Action OnOfferClaimedAction()
            {
                return OnClaimedAction;
            }

            public Action OnOfferRewardedFinishedAction()
            {
                return OnRewardedFinishedAction;
            }

            public Action OnOfferUnlockRewardedEndAction()
            {
                return OnUnlockedAction;
            }

            public GameObject GetMyGameObject()
            {
                return gameObject;
            }

            /// <summary>
            /// The remaining offer terms are fixed values: a duration of 0, both purchase button
            /// types, 3 rewarded views to unlock, and a money purchase that is always allowed at
            /// 1,000,000.
            /// </summary>
            public int GetDuration()
            {
                return 0;
            }

            public RewardedPopupButtonPurchaseType GetRewardedPopupPurchaseType()
            {
                return RewardedPopupButtonPurchaseType.Both;
            }

            public int GetRewardedCountToUnlock()
            {
                return 3;
            }

            public bool CanPurchaseWithMoney()
            {
                return true;
            }

            public int GetPurchaseMoneyAmount()
            {
                return 1000000;
            }
        }
}
