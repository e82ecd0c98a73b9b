/*
 * Binds a popup card to one IPopupOffer, which supplies the art, name, duration, unlock threshold,
 * price, money option and purchase state, and whose claim action grants the reward. SetOffer has
 * to run before any button logic, because every overridden property and GetCardName read
 * CurrentPopupOffer. A money purchase spends soft currency and then runs the claim action. The ad
 * path claims through OnClaimed, which also sends analytics and hides the buttons.
 */
using _IxneNia.GenericSystems.GenericKeys;
using _IxneNia.GenericSystems.PlayerDatas;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using IxneNia.GenericSystems.EconomySystem;
using IxneNia.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _IxneNia.GenericSystems.PopupSystem.Cards
{
    /// <summary>
    /// Card for one IPopupOffer; shows its art, name and duration and grants the offer's claim
    /// action as its reward.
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

        protected override bool CanPurchaseWithMoney => CurrentPopupOffer.CanPurchaseWithMoney();

        protected override int RewardedCountToUnlock => CurrentPopupOffer.GetRewardedCountToUnlock();

        protected override int PriceValue => CurrentPopupOffer.GetPurchaseMoneyAmount();

        public override void SetCard()
        {
            base.SetCard();
        }

        public void SetOffer(IPopupOffer targetPopupOffer)
        {
            // Set first because the property overrides and GetCardName read it during SetCard.
            CurrentPopupOffer = targetPopupOffer;
            // The card takes the offer's purchase type, so a card claimed for an earlier offer opens again.
            RewardedPopupButtonPurchaseType = CurrentPopupOffer.GetRewardedPopupPurchaseType();
            offerImage.sprite = CurrentPopupOffer.GetOfferSprite();
            offerDurationTextField.text = CurrentPopupOffer.GetDuration().ToString();
            ChangeOfferNameText(targetPopupOffer.GetOfferName());

            // Runs after the offer fields are set, so the buttons are laid out from this offer's
            // stored count and threshold.
            SetCard();
            UpdatePurchaseButton();
        }

        public override void PurchaseWithMoney()
        {
            // Without the money nothing is granted or counted.
            if (!EconomyManager.Instance.TrySpendSoftCurrency(PriceValue)) return;
            // The claim action runs only after a successful spend, and the result of TryPurchase
            // is not used.
            PurchaseDirect();
            TryPurchase();
            GameManagerStats.Instance.stats.offersBought++;
        }

        public override void PurchaseDirect()
        {
            // The null-conditional call means an offer with no claim action grants nothing and
            // does not throw.
            CurrentPopupOffer.OnOfferClaimedAction()?.Invoke();
        }

        public override void OnRewardedFinished()
        {
            PublisherEvents.MarkerEvent(GenericEventKeys.OnSpecialOfferRewardedClaimed);
            // Analytics run before the base call, which may go on to claim the card.
            base.OnRewardedFinished();
        }

        public override void OnUnlockRewardedFinished()
        {
            base.OnUnlockRewardedFinished();
        }

        public override void OnClaimed()
        {
            // Base sets the state to Claimed and raises powerUpsBought, so a claim here counts in
            // both powerUpsBought and offersBought. The UpdatePurchaseButton call below then hides
            // all three purchase buttons.
            base.OnClaimed();
            GameManagerStats.Instance.stats.offersBought++;
            PublisherEvents.MarkerEvent(GenericEventKeys.OnSpecialOfferUnlockClaimed);

            PurchaseDirect();
            UpdatePurchaseButton();
        }

        public override string GetCardName()
        {
            // The offer name is also the PlayerPrefs key for the watched-ad count, so two offers
            // with the same name share progress.
            return CurrentPopupOffer.GetOfferName();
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
