/*
 * Shows a reward-claim popup with three buttons, each hidden at setup, and forwards clicks and two
 * game events to virtual hooks. A normal claim calls EarnReward. The rewarded and skip hooks,
 * EarnReward and UnlockReward are empty here, so subclasses decide what happens. Subclasses also
 * decide which buttons become visible again. The opening routine finishes at once with no
 * animation.
 */
using System;
using System.Collections;
using _Game.Scripts.InGame;
using _IxneNia.GenericSystems.GenericHelpers;
using _IxneNia.GenericSystems.PopupSystem.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace _IxneNia.GenericSystems.PopupSystem.ClaimPopup
{
    public class PopupClaimBase : PopupBase
    {
        [Header("Claim Popup Settings")] [SerializeField]
        protected bool isRewarded;

        [SerializeField] protected float delayDuration;
        [SerializeField] protected bool hasSkipButton;

        [SerializeField] [Header("Base Popup Ref")]
        protected Button normalClaimButton;

        [SerializeField] protected Button rewardedClaimButton;
        [SerializeField] protected Button skipButton;
        [SerializeField] protected RenderTexture popupRenderTexture;

        protected bool IsRewarded => isRewarded;
        protected bool HasSkipButton => hasSkipButton;

        protected override void RegisterEvents()
        {
            normalClaimButton.onClick.AddListener(OnNormalClaimButtonClicked);
            rewardedClaimButton.onClick.AddListener(OnRewardedClaimButtonClicked);
            skipButton.onClick.AddListener(OnSkipButtonClicked);
            
            // Both the RewardUnlock and RewardSpawn events go to the same UnlockReward hook. The
            // same Action cast is repeated in UnregisterEvents so that removal names the same
            // method and instance.
            EventManager.AddListener(InGameEventType.RewardUnlock.ToString(), (Action)UnlockReward);
            EventManager.AddListener(InGameEventType.RewardSpawn.ToString(), (Action)UnlockReward);
        }

        protected override void UnregisterEvents()
        {
            // RemoveAllListeners drops every runtime listener on each button, not only the ones
            // added in RegisterEvents.
            normalClaimButton.onClick.RemoveAllListeners();
            rewardedClaimButton.onClick.RemoveAllListeners();
            skipButton.onClick.RemoveAllListeners();


            EventManager.RemoveListener(InGameEventType.RewardUnlock.ToString(), (Action)UnlockReward);
            EventManager.RemoveListener(InGameEventType.RewardSpawn.ToString(), (Action)UnlockReward);
        }

        protected override IEnumerator OpeningRoutineMain()
        {
            yield break;
        }
        
        /// <summary>
        /// All three buttons start hidden; an override has to switch on the ones a given popup
        /// uses.
        /// </summary>
        protected override void SetButtons()
        {
            normalClaimButton.gameObject.SetActive(false);
            rewardedClaimButton.gameObject.SetActive(false);
            skipButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// The default claim path goes straight to EarnReward, which does nothing unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual void OnNormalClaimButtonClicked()
        {
            EarnReward();
        }

        protected virtual void OnRewardedClaimButtonClicked()
        {
        }

        protected virtual void OnSkipButtonClicked()
        {
        }

        public virtual void EarnReward()
        {
        }

        public virtual void UnlockReward()
        {
        }
    }
}
