/*
 * Base for popup cards that unlock through watched ads, a soft-currency purchase or a direct
 * claim, and that pick which serialized button to show based on progress. SetCard points the
 * buttons at the card and then calls UpdatePurchaseButton, which reads a per-card count of
 * finished ads from PlayerPrefs. Ad callbacks flow into OnUnlockRewardedFinished, which raises and
 * saves that count and then either claims the card or refreshes the buttons. Subclasses supply the
 * unlock threshold, the price, the money option and the name that keys the stored count.
 */
using IxneNia.GenericSystems.GenericEnums;
using _IxneNia.GenericSystems.PlayerDatas;
using IxneNia.GenericSystems.PopupSystem.Buttons;
using _Game.Scripts.Managers;
using UnityEngine;

namespace _IxneNia.GenericSystems.PopupSystem.Cards
{
    public abstract class CardBase : MonoBehaviour
    {
        [Header("Buttons")] 
        [SerializeField] private RewardedButtonBase rewardedButton;

        [SerializeField] private UnlockRewardButton unlockRewardButton;

        [SerializeField] private PricePopupButton priceButton;

        [SerializeField] private DirectPopupButton directButton;

        [Header("Selection Objects")]
        [SerializeField] protected GameObject normalSelectionButtonClosed;
        [SerializeField] protected GameObject normalSelectionButtonOpened;
        [SerializeField] protected GameObject rewardedSelectionButtonClosed;
        [SerializeField] protected GameObject rewardedSelectionButtonOpened;
        [SerializeField] protected GameObject moneySelectionButtonClosed;
        [SerializeField] protected GameObject moneySelectionButtonOpened;

        /// <summary>
        /// Once this is Claimed, UpdatePurchaseButton keeps the direct, price and unlock buttons
        /// hidden; OnClaimed is where this class sets it.
        /// </summary>
        public RewardedPopupButtonPurchaseType RewardedPopupButtonPurchaseType { get; protected set; }

        protected GameManager GameManager => GameManager.Instance;

        public PopupButtonBase RewardedButton => rewardedButton;

        public UnlockRewardButton UnlockRewardButton => unlockRewardButton;

        public PricePopupButton PriceButton => priceButton;

        public DirectPopupButton DirectButton => directButton;

        private bool _hasButton;

        /// <summary>
        /// Cached copy of the PlayerPrefs count keyed by GetCardName, refreshed by
        /// UpdatePurchaseButton and OnUnlockRewardedFinished and read by OnUnlockRewardedClaimed to
        /// choose between claiming and refreshing.
        /// </summary>
        private int _currentWatchedRewardedCount;
        
        protected virtual bool CanPurchaseWithMoney => false;

        /// <summary>
        /// Number of ads needed before the direct button appears; with the default of 0, a fresh
        /// card whose stored count is 0 shows the direct button at once.
        /// </summary>
        protected virtual int RewardedCountToUnlock => 0;

        protected virtual int PriceValue => 0;


        public virtual void SetCard()
        {
            SetButtons();
        }

        /// <summary>
        /// Each button is aimed at this card before the layout is worked out; the rewarded button
        /// is only aimed at the card when money purchase is allowed, and otherwise gets
        /// SetButtonToEnd.
        /// </summary>
        protected virtual void SetButtons()
        {
            unlockRewardButton.SetTargetButton(this);
            priceButton.SetTargetButton(this);
            directButton.SetTargetButton(this);

            if (CanPurchaseWithMoney)
                rewardedButton.SetTargetButton(this);
            else
                rewardedButton.SetButtonToEnd();

            UpdatePurchaseButton();
        }

        protected void SetRewardedInteract(bool status) => SetInteract(rewardedButton, status);

        protected void SetNormalInteract(bool status) => SetInteract(directButton, status);

        protected void SetMoneyInteract(bool status) => SetInteract(priceButton, status);

        /// <summary>
        /// Targeting is done together with the interactable flag, so any Set...Interact call also
        /// binds that button to this card.
        /// </summary>
        private void SetInteract(PopupButtonBase targetButton, bool status)
        {
            targetButton.SetTargetButton(this);
            targetButton.Button.interactable = status;
        }

        /// <summary>
        /// Each pair shows its opened object while its button can be pressed, else its closed one.
        /// </summary>
        protected void SetOpenCloseObjects(GameObject normalClosed, GameObject normalOpened,
            GameObject rewardedClosed, GameObject rewardedOpened, GameObject moneyClosed, GameObject moneyOpened)
        {
            SetOpenClose(directButton, normalClosed, normalOpened);
            SetOpenClose(rewardedButton, rewardedClosed, rewardedOpened);
            SetOpenClose(priceButton, moneyClosed, moneyOpened);
        }

        private static void SetOpenClose(PopupButtonBase targetButton, GameObject closed, GameObject opened)
        {
            // Unity's object truth check lets a caller pass null for either half of a pair, and
            // whichever objects are present follow the button's interactable flag in opposite
            // ways.
            if (closed) closed.SetActive(!targetButton.Button.interactable);
            if (opened) opened.SetActive(targetButton.Button.interactable);
        }

        /// <summary>
        /// Hides all three purchase buttons first and then reveals at most one. Example with
        /// RewardedCountToUnlock 3: a stored count of 0 shows the price button, labelled with
        /// PriceValue, if money is allowed, or else the unlock button; a count of 1 or 2 shows the
        /// unlock button; a count of 3 or more shows the direct button. The rewarded button is not
        /// changed here.
        /// </summary>
        public void UpdatePurchaseButton()
        {
            _hasButton = false;
            // The key is the card name, so cards whose GetCardName returns the same text share one
            // count.
            _currentWatchedRewardedCount = PlayerPrefs.GetInt(GetCardName(), 0);
            directButton.Button.gameObject.SetActive(false);
            priceButton.Button.gameObject.SetActive(false);
            unlockRewardButton.Button.gameObject.SetActive(false);
            if (RewardedPopupButtonPurchaseType == RewardedPopupButtonPurchaseType.Claimed) return;
            _hasButton = true;
            if (_currentWatchedRewardedCount >= RewardedCountToUnlock)
            {
                directButton.Button.gameObject.SetActive(true);
            }
            else
            {
                // After at least one ad has been watched, money is no longer offered and the card
                // stays on the ad path.
                if (_currentWatchedRewardedCount > 0)
                {
                    unlockRewardButton.Button.gameObject.SetActive(true);
                }
                else
                {
                    if (CanPurchaseWithMoney)
                    {
                        priceButton.Button.gameObject.SetActive(true);
                        priceButton.ChangeButtonText(PriceValue.ToString());
                    }
                    else
                    {
                        unlockRewardButton.Button.gameObject.SetActive(true);
                    }
                }
            }
        }

        public virtual void UpdateCard()
        {
            
        }

        public virtual string GetCardName()
        {
            return "";
        }

        public virtual void PurchaseWithMoney()
        {

        }

        public virtual void PurchaseDirect()
        {
            
        }

        public virtual void OnRewardedButtonPressed()
        {
        }

        /// <summary>
        /// The count is read again from PlayerPrefs instead of the cached field, so the increment
        /// builds on the saved value, and it is saved before the claim check. Example: threshold 2
        /// and a stored 1 becomes 2, which is enough, so OnUnlockRewardedClaimed calls OnClaimed.
        /// </summary>
        public virtual void OnUnlockRewardedFinished()
        {
            _currentWatchedRewardedCount = PlayerPrefs.GetInt(GetCardName(), 0);
            _currentWatchedRewardedCount++;
            PlayerPrefs.SetInt(GetCardName(), _currentWatchedRewardedCount);
            PlayerPrefs.Save();
            OnUnlockRewardedClaimed();
        }

        public virtual void OnUnlockRewardedClaimed()
        {
            if (_currentWatchedRewardedCount >= RewardedCountToUnlock)
                OnClaimed();
            else
                UpdatePurchaseButton();
        }

        public virtual void OnUnlockRewardFailed()
        {
            UpdatePurchaseButton();
        }

        /// <summary>
        /// A finished rewarded ad counts the same as an unlock ad and raises the same stored count.
        /// </summary>
        public virtual void OnRewardedFinished()
        {
            OnUnlockRewardedFinished();
        }

        /// <summary>
        /// Marks the card claimed and raises the power-up stat; it does not refresh the buttons,
        /// which is left to overrides or callers.
        /// </summary>
        public virtual void OnClaimed()
        {
            RewardedPopupButtonPurchaseType = RewardedPopupButtonPurchaseType.Claimed;
            GameManagerStats.Instance.stats.powerUpsBought++;
        }

        public virtual void OnRewardedFailed()
        {
            
        }

        protected virtual bool TryPurchase()
        {
            return default(bool);
        }

        protected virtual int GetRemainingAdCount()
        {
            return default(int);
        }

        protected virtual void PlaySuccessFx(string targetClipKey = "")
        {
        }

        protected virtual void PlayFailFx()
        {
        }
    }
}
