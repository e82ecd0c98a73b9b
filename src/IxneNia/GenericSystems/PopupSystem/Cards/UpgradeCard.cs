using System;
using System.Collections.Generic;
using IxneNia.GenericScripts;
using IxneNia.GenericSystems.CurrencySystem;
using IxneNia.GenericSystems.CurrencySystem.Wallets;
using IxneNia.GenericSystems.GenericEnums;
using IxneNia.GenericSystems.PopupSystem.Buttons;
using IxneNia.GenericSystems.PopupSystem.Interfaces;
using IxneNia.GenericSystems.PopupSystem.Managers;
using IxneNia.GenericSystems.UpgradeSystem;
using _MarkerScripts;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace IxneNia.GenericSystems.PopupSystem.Cards
{
    /// <summary>
    /// Card for one upgrade level: shows its picture, name, level and timer, and routes money,
    /// rewarded-ad and timer purchases to the upgrade manager.
    /// </summary>
    public class UpgradeCard : CardBase, ICooldownTarget
    {
        public UpgradeBase MyUpgradeBase { get; private set; }
        public Transform BadgeTargetTransform { get; private set; }

        /// <summary>
        /// Casts the requirement to TimeRequirement, so reading this on a card whose requirement is
        /// another type throws a NullReferenceException.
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

        public int CurrentUpgradePrice { get; set; }
        public Action OnClaimAction;
        private UpgradeManager UpgradeManager => UpgradeBase.UpgradeManager;

        /// <summary>
        /// Same cast rule: only valid while the requirement is a CountRequirement.
        /// </summary>
        protected override int RewardedCountToUnlock => (MyUpgradeBase.UpgradeRequirement as CountRequirement).AdRequirement;

        void Awake()
        {
            // Pressing the timer button hands the transaction to the shared transactor, not to
            // this card.
            timerButton.Button.onClick.AddListener((() => { UpgradeManager.Transactor.Transact(); } ));
            timerButton.OnFinished += OnTimerFinished;
            timerButton.OnGlobalTimerStarted += OnTimerStarted;
        }
        
        public void SetUpgradeCard(UpgradeBase targetUpgradeBase)
        {
            MyUpgradeBase = targetUpgradeBase;
            
            // Taken from the access rights at bind time; UpdateCard then recomputes it from save
            // data.
            PopupButtonInteractionType = MyUpgradeBase.UpgradeTransactor.UpgradeRequirementAccessRights.GetAccessRight();

            UpdateCard();
        }

        /// <summary>
        /// Each requirement type decides which of the rewarded, normal and money buttons can be
        /// pressed; a requirement of any other type leaves the buttons as they were.
        /// </summary>
        protected override void SetButtons()
        {
            switch (MyUpgradeBase.UpgradeRequirement)
            {
                case CountRequirement countRequirement:
                    SetRewardedInteract(true);
                    SetNormalInteract(true);
                    SetMoneyInteract(true);
                    SetOpenCloseObjects(PopupManager, normalSelectionButtonClosed, normalSelectionButtonOpened, rewardedSelectionButtonClosed, rewardedSelectionButtonOpened, moneySelectionButtonClosed, moneySelectionButtonOpened);
                    break;
                case TimeRequirement timeRequirement:
                    // For time requirements, the rewarded button depends on whether an ad may
                    // speed the timer up.
                    SetRewardedInteract(EnableRewardedButton);
                    SetNormalInteract(EnableNormalButton);
                    SetMoneyInteract(EnablePriceButton);
                    SetOpenCloseObjects(PopupManager, normalSelectionButtonClosed, normalSelectionButtonOpened, rewardedSelectionButtonClosed, rewardedSelectionButtonOpened, moneySelectionButtonClosed, moneySelectionButtonOpened);
                    break;
                case PriceRequirement priceRequirement:
                    SetRewardedInteract(false);
                    SetNormalInteract(false);
                    SetMoneyInteract(true);
                    SetOpenCloseObjects(PopupManager, normalSelectionButtonClosed, normalSelectionButtonOpened, rewardedSelectionButtonClosed, rewardedSelectionButtonOpened, moneySelectionButtonClosed, moneySelectionButtonOpened);
                    break;
                case ByRequirement byRequirement:
                    SetRewardedInteract(false);
                    SetNormalInteract(false);
                    SetMoneyInteract(false);
                    SetOpenCloseObjects(PopupManager, normalSelectionButtonClosed, normalSelectionButtonOpened, rewardedSelectionButtonClosed, rewardedSelectionButtonOpened, moneySelectionButtonClosed, moneySelectionButtonOpened);
                    break;
            }
        }

        public override string GetCardName()
        {
            return MyUpgradeBase.UpgradeName;
        }

        public override void PurchaseWithMoney()
        {
            // TryPurchase has already checked that there is enough money, so SpendMoney here runs
            // only after a passed check.
            if (!TryPurchase()) return;

            var wallet = WalletManager.Instance.GetWalletByCurrencyType(MyUpgradeBase.UpgradeRequirement.MoneyType);
            // TryPurchase returned true only for a PriceRequirement, so this cast cannot yield
            // null here.
            var price = (MyUpgradeBase.UpgradeRequirement as PriceRequirement)!.Price;

            wallet.SpendMoney(price);

            StartTimer();
        }

        public override void PurchaseDirect()
        {
            if (!TryPurchase()) return;
        }

        /// <summary>
        /// Fails for any requirement that is not a price, or when the wallet cannot cover the
        /// price; on success it passes the upgrade to the transactor and removes it from the
        /// manager before the highlight is reset.
        /// </summary>
        protected override bool TryPurchase()
        {
            if (MyUpgradeBase.UpgradeRequirement is not PriceRequirement requirement ||
                !WalletManager.Instance.GetWalletByCurrencyType(MyUpgradeBase.UpgradeRequirement.MoneyType).CheckMoney(requirement.Price))
            {
                return false;
            }

            TransactableToTransactor();
            
            UpgradeManager.RemoveFromTransactor(MyUpgradeBase);

            PopupCardSelectionManager.Instance.SetSelectionHighlight();
            
            return true;
        } 
        
        public override void OnUnlockRewardedFinished()
        {
            StartTimer();

            TransactableToTransactor();
        }

        public override void OnRewardedFinished()
        {
            // An ad watched with no speed-up allowed only makes the buttons pressable again; no
            // level is granted.
            if (MyUpgradeBase.UpgradeRequirement is not TimeRequirement requirement || !requirement.RewardedSpeedUp)
            {
                PopupButtonInteractionType = PopupButtonInteractionType.Interactable;
                SetButtonInteractionType();
                return;
            }

            // Stops the timer before calling OnTimerFinished, so the level-up and save run once
            // here and not again when the countdown ends.
            FinishRewardedUpgradeButton();

            timerButton.StopTimer();
            OnTimerFinished();
            
            TransactableToTransactor();
        }

        public override void OnClaimed()
        {
            FinishRewardedUpgradeButton();
            
            timerButton.StopTimer();
            OnTimerFinished();

            TransactableToTransactor();
        }

        private void ChangeDurationText()
        {
            // Remaining time, that is, duration minus elapsed offset.
            var timerDuration = timerButton.GetTimerDuration() - timerButton.GetTimerOffset();
            durationTextField.SetText($"{timerDuration.GetTimeAsString()}");
        }

        private void OnTimerFinished()
        {
            // Saves the level rise first, so the next card reads the new level.
            UpgradeManager.PlayerDataManager.LevelUpAndSave(MyUpgradeBase.UpgradeName);
            
            if (MyUpgradeBase.UpgradeRequirement is TimeRequirement { OpenNextCardOnFinished: true })
                UpgradeManager.UpgradeCardManager.OpenNextCard();
            
            // The badge follows the next level's target when that level opens the next card, and
            // otherwise stays on this level's target.
            SetBadgeTargetTransform(MyUpgradeBase.NextLevelUpgradeBase.UpgradeRequirement.TimeRequirement.OpenNextCardOnFinished 
                ? MyUpgradeBase.NextLevelUpgradeBase.UpgradeRequirement.TimeRequirement.BadgeTargetTransform 
                : MyUpgradeBase.UpgradeRequirement.TimeRequirement.BadgeTargetTransform);

            UpgradeManager.UpgradeCardManager.OnUpgradeFinished();
        }
        
        private void OnTimerStarted()
        {
            SetBadgeTargetTransform(MyUpgradeBase.UpgradeRequirement.TimeRequirement.BadgeTargetTransform);
        }

        private void UpdateFillImage()
        {
            // Fraction of time left, from 1 down to 0; at 30 s left of 120 s the bar is 1190 ×
            // 0.25 = 297.5 wide.
            var multiplier = (timerButton.GetTimerDuration() - timerButton.GetTimerOffset()) / timerButton.InitiallyStartingTime;
            var targetImage = fillImage.rectTransform.sizeDelta;
            targetImage.x = 1190 * multiplier;
            fillImage.rectTransform.sizeDelta = targetImage;
        }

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

        private void CheckUpgradeStatus()
        {
            var data = UpgradeManager.PlayerDataManager.GetSaveDataByKey(UpgradeManager.UpgradeTypeReference);
            var dataList = (List<UpgradeSaveData>)data;

            // Only the entry with UpgradeParents 0 is looked up, so the comparison below is made
            // only against 0 or a missing entry.
            var d = dataList.Find((x) => x.UpgradeParents == 0);

            // With no save entry the card is usable; otherwise it stays locked unless the level
            // matches.
            if (d == null || d.UpgradeParents == (int)MyUpgradeBase.UpgradeLevel)
            {
                PopupButtonInteractionType = MyUpgradeBase.UpgradeTransactor.UpgradeRequirementAccessRights.GetAccessRight();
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
            // Duration is level × 60 seconds; (4 / 4) is integer 1. Level 3 gives 180 seconds.
            var raw = (int)MyUpgradeBase.UpgradeLevel * 60 * (4 / 4);
            timerButton.StartTimer(raw);
        }

        private void UpdatePrice()
        {
            if (MyUpgradeBase.UpgradeRequirement is PriceRequirement priceRequirement)
                CurrentUpgradePrice = priceRequirement.Price;
        }
        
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
            
            // Hiding one card's highlight also resets the selection in the shared manager.
            PopupCardSelectionManager.Instance.ResetSelectionHighlight();
        }

        public void SetNormalButtonStatus(bool status)
        {
            PopupButtonInteractionType = status 
                ? PopupButtonInteractionType.Interactable 
                : PopupButtonInteractionType.MinigameOrNotInteractable;
            SetButtonInteractionType();
        }

        public string GetName() => MyUpgradeBase.UpgradeName;
        public Sprite GetSprite() => MyUpgradeBase.UpgradeImage;
        /// <summary>
        /// Throws if the requirement carries no TimeRequirement.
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

        public override void UpdateCard()
        {
            // Interaction state is set before the price and timer visuals so those steps read the
            // current state.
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
                // Non-timer cards clear the slider material so no previous timer material is left
                // on them.
                sliderRootImage.material = null;
            }
        }

        public void SetBadgeTargetTransform(Transform targetTransform) => BadgeTargetTransform = targetTransform;
    }
}
