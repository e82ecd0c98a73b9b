/*
 * Drives one upgrade card in the upgrade popup. SetUpgradeCard binds an upgrade, and UpdateCard
 * then compares it with the saved level to set the card's access, its price and whether the timer
 * button shows. The requirement type chooses which of the rewarded, normal and money buttons are
 * interactive. A money purchase checks and spends soft currency, works through the upgrade
 * manager's transactor, highlights the card and starts the timer. The timer ending, a rewarded
 * speed-up or a claim levels the upgrade up and saves it, and PopupButtonInteractionType is the
 * shared state that decides whether SetButtons runs or the normal and money buttons are forced
 * off.
 */
using System;
using System.Collections.Generic;
using _IxneNia.GenericSystems.GenericHelpers;
using _IxneNia.GenericSystems.PopupSystem.Cards;
using _IxneNia.GenericSystems.PopupSystem.PopupMenus;
using IxneNia.GenericSystems.EconomySystem;
using IxneNia.GenericSystems.GenericEnums;
using IxneNia.GenericSystems.PopupSystem.Buttons;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using _IxneNia.GenericSystems.UpgradeSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace IxneNia.GenericSystems.PopupSystem.Cards
{
    public class UpgradeCard : CardBase, ICooldownTarget
    {
        public UpgradeBase MyUpgradeBase { get; private set; }
        public Transform BadgeTargetTransform { get; private set; }

        /// <summary>
        /// The cast yields null for any other requirement; in this class it is read only in the
        /// TimeRequirement branch of SetButtons, where the cast succeeds.
        /// </summary>
        public bool EnableRewardedButton => (MyUpgradeBase.UpgradeRequirement as TimeRequirement).RewardedSpeedUp;
        public bool EnablePriceButton => true;
        public bool EnableNormalButton => true;

        public PopupButtonInteractionType PopupButtonInteractionType { get; private set; }
        public DefaultTimerButton TimerButton => timerButton;

        [Header("Timer Button Reference")] 
        [SerializeField] private DefaultTimerButton timerButton;
        [Header("Upgrade Image References")] 
        [SerializeField] private Image upgradeImage;
        [SerializeField] private Image finishProgressImage;
        [SerializeField] private Image fillImage;
        [SerializeField] private Image highlightImage;
        [SerializeField] private Image sliderRootImage;

        [Header("Upgrade Text References")] 
        [SerializeField] private TextMeshProUGUI upgradeNameTextField;
        [SerializeField] private TextMeshProUGUI upgradeLevelTextField;
        [SerializeField] private TextMeshProUGUI durationTextField;

        /// <summary>
        /// Written only by UpdatePrice and only for a PriceRequirement, so for other requirements
        /// it keeps whatever value it held before.
        /// </summary>
        public int CurrentUpgradePrice { get; set; }
        public Action OnClaimAction;
        private UpgradeManager UpgradeManager => UpgradeManager.Instance;
        /// <summary>
        /// Looked up on every access, so it follows the card if it is moved; it is null when no
        /// UpgradePopupMenuBase is above the card, which is why its callers use ?.
        /// </summary>
        private UpgradePopupMenuBase UpgradeCardManager => GetComponentInParent<UpgradePopupMenuBase>();

        protected override int RewardedCountToUnlock => (MyUpgradeBase.UpgradeRequirement as CountRequirement).AdRequirement;

        /// <summary>
        /// A press on the timer button runs the transactor directly, and the timer's finish and
        /// global-start notifications drive levelling up and badge placement.
        /// </summary>
        void Awake()
        {
            timerButton.Button.onClick.AddListener((() => { UpgradeManager.Transactor.Transact(); } ));
            timerButton.OnFinished += OnTimerFinished;
            timerButton.OnGlobalTimerStarted += OnTimerStarted;
        }
        
        /// <summary>
        /// Must run before anything that reads MyUpgradeBase. The access right set here is derived
        /// again inside UpdateCard through CheckUpgradeStatus.
        /// </summary>
        public void SetUpgradeCard(UpgradeBase targetUpgradeBase)
        {
            MyUpgradeBase = targetUpgradeBase;
            
            PopupButtonInteractionType = MyUpgradeBase.GetAccessRight();

            UpdateCard();
        }

        /// <summary>
        /// Every branch passes the same six objects to SetOpenCloseObjects; only the interactivity
        /// differs. Count turns all three buttons on, Time makes the rewarded one follow
        /// RewardedSpeedUp, Price leaves only money, and By turns all off. For any other
        /// requirement type only the unlock button's target is set.
        /// </summary>
        protected override void SetButtons()
        {
            UnlockRewardButton.SetTargetButton(this);
            switch (MyUpgradeBase.UpgradeRequirement)
            {
                case CountRequirement countRequirement:
                    SetRewardedInteract(true);
                    SetNormalInteract(true);
                    SetMoneyInteract(true);
                    SetOpenCloseObjects(normalSelectionButtonClosed, normalSelectionButtonOpened, rewardedSelectionButtonClosed, rewardedSelectionButtonOpened, moneySelectionButtonClosed, moneySelectionButtonOpened);
                    break;
                case TimeRequirement timeRequirement:
                    SetRewardedInteract(EnableRewardedButton);
                    SetNormalInteract(EnableNormalButton);
                    SetMoneyInteract(EnablePriceButton);
                    SetOpenCloseObjects(normalSelectionButtonClosed, normalSelectionButtonOpened, rewardedSelectionButtonClosed, rewardedSelectionButtonOpened, moneySelectionButtonClosed, moneySelectionButtonOpened);
                    break;
                case PriceRequirement priceRequirement:
                    SetRewardedInteract(false);
                    SetNormalInteract(false);
                    SetMoneyInteract(true);
                    SetOpenCloseObjects(normalSelectionButtonClosed, normalSelectionButtonOpened, rewardedSelectionButtonClosed, rewardedSelectionButtonOpened, moneySelectionButtonClosed, moneySelectionButtonOpened);
                    break;
                case ByRequirement byRequirement:
                    SetRewardedInteract(false);
                    SetNormalInteract(false);
                    SetMoneyInteract(false);
                    SetOpenCloseObjects(normalSelectionButtonClosed, normalSelectionButtonOpened, rewardedSelectionButtonClosed, rewardedSelectionButtonOpened, moneySelectionButtonClosed, moneySelectionButtonOpened);
                    break;
            }
        }

        public override string GetCardName()
        {
            return MyUpgradeBase.UpgradeKeyName;
        }

        /// <summary>
        /// TryPurchase checks the balance without spending, so the price is taken here afterwards.
        /// Example: with 100 soft currency and a price of 80 the check passes and 80 is spent. The
        /// normal and money buttons are then switched off and the timer starts with GetDuration.
        /// </summary>
        public override void PurchaseWithMoney()
        {
            if (!TryPurchase()) return;

            var wallet = EconomyManager.Instance;
            // The null-forgiving operator only silences the compiler; a true TryPurchase has
            // already proved the requirement is a PriceRequirement.
            var price = (MyUpgradeBase.UpgradeRequirement as PriceRequirement)!.Price;

            wallet.TrySpendSoftCurrency(price);

            FinishNormalUpgradeButton();
            StartTimer();
        }

        /// <summary>
        /// Runs the same checks, transactor steps and highlight as a money purchase, but spends
        /// nothing, disables no buttons and starts no timer.
        /// </summary>
        public override void PurchaseDirect()
        {
            if (!TryPurchase()) return;
        }

        /// <summary>
        /// Fails for any requirement that is not a price, or when the wallet cannot cover the
        /// price; on success it passes the upgrade to the transactor and removes it from the
        /// manager, then highlights this card.
        /// </summary>
        protected override bool TryPurchase()
        {
            // The pattern both tests the type and binds requirement, and short-circuiting means
            // Price is read only for a PriceRequirement. Example: 50 soft currency against a price
            // of 80 returns false with no other effect.
            if (MyUpgradeBase.UpgradeRequirement is not PriceRequirement requirement ||
                EconomyManager.Instance.SoftCurrency < requirement.Price)
            {
                return false;
            }

            TransactableToTransactor();
            
            UpgradeManager.RemoveFromTransactor(MyUpgradeBase);

            EnableHighlight();
            
            return true;
        } 
        
        public override void OnUnlockRewardedFinished()
        {
            StartTimer();

            TransactableToTransactor();
        }

        /// <summary>
        /// If the requirement is not a time requirement that allows a speed-up, the ad only makes
        /// the card interactable again, which reruns SetButtons.
        /// </summary>
        public override void OnRewardedFinished()
        {
            if (MyUpgradeBase.UpgradeRequirement is not TimeRequirement requirement || !requirement.RewardedSpeedUp)
            {
                PopupButtonInteractionType = PopupButtonInteractionType.Interactable;
                SetButtonInteractionType();
                return;
            }

            FinishRewardedUpgradeButton();

            // The timer is stopped and OnTimerFinished is called by hand, so the level-up the
            // timer's finish event would trigger happens immediately.
            timerButton.StopTimer();
            OnTimerFinished();
            
            TransactableToTransactor();
        }

        /// <summary>
        /// Same steps as the speed-up path of OnRewardedFinished, but without checking the
        /// requirement.
        /// </summary>
        public override void OnClaimed()
        {
            FinishRewardedUpgradeButton();
            
            timerButton.StopTimer();
            OnTimerFinished();

            TransactableToTransactor();
        }

        private void TransactableToTransactor() => UpgradeManager.AddToTransactor(MyUpgradeBase);

        private void ChangeDurationText()
        {
            // Remaining time is the duration minus the offset, formatted by GetTimeAsString.
            var timerDuration = timerButton.GetTimerDuration() - timerButton.GetTimerOffset();
            durationTextField.SetText($"{timerDuration.GetTimeAsString()}");
        }

        /// <summary>
        /// Levels the upgrade up and saves it by its key name before anything else. When the next
        /// level's time requirement opens the next card, the badge target comes from that next
        /// level; otherwise it comes from the current requirement.
        /// </summary>
        private void OnTimerFinished()
        {
            UpgradeManager.LevelUpAndSave(MyUpgradeBase.UpgradeKeyName);
            
            if (MyUpgradeBase.UpgradeRequirement is TimeRequirement { OpenNextCardOnFinished: true })
                UpgradeCardManager?.OpenNextCard();
            
            SetBadgeTargetTransform(MyUpgradeBase.NextLevelUpgradeBase.UpgradeRequirement.TimeRequirement.OpenNextCardOnFinished 
                ? MyUpgradeBase.NextLevelUpgradeBase.UpgradeRequirement.TimeRequirement.BadgeTargetTransform 
                : MyUpgradeBase.UpgradeRequirement.TimeRequirement.BadgeTargetTransform);

            UpgradeCardManager?.OnUpgradeFinished();
        }
        
        private void OnTimerStarted()
        {
            SetBadgeTargetTransform(MyUpgradeBase.UpgradeRequirement.TimeRequirement.BadgeTargetTransform);
        }

        private void UpdateFillImage()
        {
            // The remaining fraction of the initial time scales the width. Example: duration 60,
            // offset 15 and initial 60 give 0.75, so the width becomes 0.75 × 1190 = 892.5.
            var multiplier = (timerButton.GetTimerDuration() - timerButton.GetTimerOffset()) / timerButton.InitiallyStartingTime;
            var fillSize = fillImage.rectTransform.sizeDelta;
            fillSize.x = 1190 * multiplier;
            fillImage.rectTransform.sizeDelta = fillSize;
        }

        /// <summary>
        /// Only an interactable card may be bought; otherwise the normal and money buttons are
        /// off and the rewarded one stays as its requirement set it, so a running timer can be
        /// sped up.
        /// </summary>
        private void SetButtonInteractionType()
        {
            if (PopupButtonInteractionType == PopupButtonInteractionType.Interactable)
            {
                SetButtons();
                return;
            }

            // The rewarded button is left as it is.
            SetNormalInteract(false);
            SetMoneyInteract(false);
        }

        /// <summary>
        /// FinishNormalUpgradeButton and FinishRewardedUpgradeButton have the same effect: the card
        /// becomes NonInteractable, so the normal and money buttons go off.
        /// </summary>
        private void FinishNormalUpgradeButton()
        {
            PopupButtonInteractionType = PopupButtonInteractionType.NonInteractable;
            SetButtonInteractionType();
        }

        private void FinishRewardedUpgradeButton()
        {
            PopupButtonInteractionType = PopupButtonInteractionType.NonInteractable;
            SetButtonInteractionType();
        }

        /// <summary>
        /// The card stays open unless the save holds a different level for this key. Example: saved
        /// level 3 against a current level of 2 makes it MinigameOrNotInteractable; a missing entry
        /// or a matching level falls back to the upgrade's access right.
        /// </summary>
        private void CheckUpgradeStatus()
        {
            // With no saved list, an empty one lets Find return null instead of failing.
            var dataList = GameManager.SaveManager.ActiveData.allUpgradeSaveDataList ?? new List<UpgradeSaveData>();

            var d = dataList.Find((x) => x.upgradeKeyName == MyUpgradeBase.UpgradeKeyName);

            if (d == null || d.upgradeLevel == MyUpgradeBase.CurrentUpgradeLevel)
            {
                PopupButtonInteractionType = MyUpgradeBase.GetAccessRight();
                SetButtonInteractionType();
            }
            else
            {
                PopupButtonInteractionType = PopupButtonInteractionType.MinigameOrNotInteractable;
                SetButtonInteractionType();
            }
        }

        private void StartTimer()
        {
            // Duration is the time requirement's target, whatever the level.
            timerButton.StartTimer(GetDuration());
        }

        private void UpdatePrice()
        {
            if (MyUpgradeBase.UpgradeRequirement is PriceRequirement priceRequirement)
                CurrentUpgradePrice = priceRequirement.Price;
        }
        
        /// <summary>
        /// Only the alpha changes, so the highlight keeps its color; DisableHighlight sets the same
        /// alpha to 0.
        /// </summary>
        public void EnableHighlight()
        {
            var c = highlightImage.color;
            c.a = 1f;
            highlightImage.color = c;
        }

        public void DisableHighlight()
        {
            var c = highlightImage.color;
            c.a = 0f;
            highlightImage.color = c;
        }

        /// <summary>
        /// true makes the card interactable and reruns SetButtons; false turns the normal and money
        /// buttons off.
        /// </summary>
        public void SetNormalButtonStatus(bool status)
        {
            PopupButtonInteractionType = status 
                ? PopupButtonInteractionType.Interactable 
                : PopupButtonInteractionType.MinigameOrNotInteractable;
            SetButtonInteractionType();
        }

        public string GetName() => MyUpgradeBase.UpgradeKeyName;
        public Sprite GetSprite() => MyUpgradeBase.UpgradeSprite;
        /// <summary>
        /// The time requirement's target in seconds; 0 for a requirement without a timer.
        /// </summary>
        public int GetDuration() => (int)MyUpgradeBase.UpgradeRequirement.TimeRequirement.TargetTimerDuration.TotalSeconds;

        public void ChangeUpgradeImage(Sprite targetSprite)
        {
            upgradeImage.sprite = targetSprite;
        }
        
        public void ChangeUpgradeNameText(string targetString)
        {
            upgradeNameTextField.SetText(targetString);
        }

        public void ChangeLevelText(string targetString)
        {
            upgradeLevelTextField.SetText(targetString);
        }

        /// <summary>
        /// Status comes first because it may rerun SetButtons. The timer button is shown only for a
        /// time requirement, and for any other requirement the slider material is cleared.
        /// </summary>
        public override void UpdateCard()
        {
            CheckUpgradeStatus();
            UpdatePrice();

            if (MyUpgradeBase.UpgradeRequirement is TimeRequirement timeRequirement)
            {
                timerButton.gameObject.SetActive(true);
                sliderRootImage.material = timeRequirement.SliderRootImageMaterial;
            }
            else
            {
                timerButton.gameObject.SetActive(false);
                sliderRootImage.material = null;
            }
        }

        public void SetBadgeTargetTransform(Transform targetTransform) => BadgeTargetTransform = targetTransform;
    }
}
