using System;
using _IxneNia.GenericSystems.GenericEnums;
using _IxneNia.GenericSystems.LanguageSystem;
using _IxneNia.GenericSystems.PlayerDatas;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using _Game.Scripts.Managers;
using _Game.Scripts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _IxneNia.GenericSystems.PopupSystem.Cards
{
    /// <summary>
    /// Card for one IPopupOffer; shows its art, name and duration and grants its reward contents
    /// and coins.
    /// </summary>
    public class OfferCard : CardBase
    {
        [Header("Images")] [SerializeField] private Image offerImage;

        [Header("TextFields")] [SerializeField]
        private TextMeshProUGUI offerNameTextField;

        [SerializeField] private TextMeshProUGUI offerDurationTextField;

        [SerializeField] private TextMeshProUGUI descriptionTextField;

        public void ChangeDescription(string desc)
        {
            descriptionTextField.text = desc;
        }

        public void DisableText()
        {
            descriptionTextField.gameObject.SetActive(false);
        }

        public System.Action OnOfferClaimed;

        public IPopupOffer CurrentPopupOffer { get; private set; }

        /// <summary>
        /// These overrides read CurrentPopupOffer, so SetOffer must run before SetCard or
        /// UpdatePurchaseButton.
        /// </summary>
        protected override bool CanPurchaseWithMoney => CurrentPopupOffer.CanPurchaseWithMoney;

        protected override int RewardedCountToUnlock => CurrentPopupOffer.RewardedCountToUnlock;

        protected override int PriceValue => CurrentPopupOffer.Price;

        public override void SetCard()
        {
            base.SetCard();
        }

        public void SetOffer(IPopupOffer targetPopupOffer)
        {
            CurrentPopupOffer = targetPopupOffer;
            offerImage.sprite = CurrentPopupOffer.OfferSprite;
            offerDurationTextField.text = CurrentPopupOffer.OfferDurations;
            // Lucky offers take their title from the sprite name; other offer types besides PopUp
            // leave the name text as it was.
            switch (CurrentPopupOffer.offerType)
            {
                case OfferType.Lucky:
                {
                    ChangeOfferNameText(CurrentPopupOffer.OfferSprite.name);
                    break;
                }
                case OfferType.PopUp:
                {
                    ChangeOfferNameText(targetPopupOffer.OfferName);
                    break;
                }
            }

            SetCard();
            // SetCard already refreshes the buttons through SetButtons, so this second refresh
            // repeats the same choice.
            UpdatePurchaseButton();
        }

        public override void PurchaseWithMoney()
        {
            // The result of TrySpendMoney is not checked, so the reward below is granted and the
            // purchase counted either way.
            PlayerData.Instance.TrySpendMoney(CurrentPopupOffer.Price, SoundSpec.OPEN_LUCY_CHEST);
            PurchaseDirect();
            TryPurchase();
            GameManagerStats.Instance.stats.offersBought++;
        }

        public override void PurchaseDirect()
        {
            // Only the first reward content's sprite is shown; an empty list shows nothing but
            // coins are still granted.
            if (CurrentPopupOffer.RewardContents.Length > 0)
            {
                SoundPanel.Instance.Show(CurrentPopupOffer.RewardContents[0].RewardSprite);
            }

            if (CurrentPopupOffer.CoinStore > 0)
                PlayerData.Instance.AddMoney(CurrentPopupOffer.CoinStore);
        }

        public override void OnRewardedFinished()
        {
            // The tutorial controller may not exist outside the tutorial, hence the null check.
            if (TutController.Instance != null)
                TutController.Instance.CheckObjective("watch_reward_offer_with_target_{TARGET}", GetCardName());

            AnalyticsEvents.RewardedPopupPurchaseEvent(this);
            // Analytics and tutorial run before the base call, which may go on to claim the card.
            base.OnRewardedFinished();
        }

        public override void OnUnlockRewardedFinished()
        {
            base.OnUnlockRewardedFinished();
        }

        /// <summary>
        /// The base OnClaimed is not called here, so the claimed state is not set and
        /// powerUpsBought is not counted for offer cards.
        /// </summary>
        public override void OnClaimed()
        {
            GameManagerStats.Instance.stats.offersBought++;
            AnalyticsEvents.OfferPurchaseEvent(this);
            
            if (TutController.Instance != null)
            {
                TutController.Instance.CheckObjective("claim_reward_offer_with_target_{TARGET}", GetCardName());
            }

            PurchaseDirect();
        }

        public void ChangeOfferImage(Sprite targetSprite)
        {
            offerImage.sprite = targetSprite;
        }

        public void ChangeOfferNameText(string targetString)
        {
            offerNameTextField.text = targetString;
        }

        protected override bool TryPurchase()
        {
            return false;
        }
    }
}
