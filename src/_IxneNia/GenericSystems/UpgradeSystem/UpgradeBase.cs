/*
 * Holds one upgrade's configured data and runtime progress as a ScriptableObject asset, and turns
 * its level into a price. Level changes from OnUpgraded, RevertUpgrade and SetUpgradeLevel feed
 * CurrentUpgradeLevel. CalculateCost reads that level together with the boss cost percentage from
 * UpgradeManager to set CurrentCost. GetSave captures level, cost and active state; to restore,
 * set the level first and then call ApplyUpgradeFromSave so the cost matches it. Events let views
 * react to text, sprite and upgrade changes.
 */
using System;
using IxneNia.GenericSystems.GenericEnums;
using _Game.Scripts.Managers;
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem
{
    public class UpgradeBase : ScriptableObject
    {
        [SerializeField,Header("Upgrade Info")] private UpgradeType upgradeType;
        [SerializeField] protected string upgradeKeyName;
        [SerializeField] protected Sprite upgradeSprite;
        [SerializeField] protected string upgradeText;
        
        [SerializeField,Header("Upgrade Cost Info")] protected float startCost;
        [SerializeField] protected int costMultiplier;
        [SerializeField,Header("Upgrade Counter Info")] protected int maxLevelForMoney;
        [SerializeField] protected int maxReachableLevel;
        
        [SerializeField,Header("Upgrade Setting")] protected bool isSinglePurchase;
        [SerializeField] protected bool isTemporaryForSession;
        [SerializeField] protected bool isResettable;
        [SerializeField] protected bool manuelStart;
        [SerializeField] protected bool purchaseByOnlyRewarded;
        [SerializeField,Header("Upgrade Multiplier Info")] protected bool hasGlobalMultiplier;
        /// <summary>
        /// SerializeReference lets the inspector hold any UpgradeRequirement subclass here; a new
        /// asset starts with a price requirement.
        /// </summary>
        [SerializeReference] protected UpgradeRequirement upgradeRequirement = new PriceRequirement();
        public int UpgradeLevelContainer { get; private set; }
        protected GameManager GameManager => GameManager.Instance;
        protected UpgradeManager UpgradeManager => UpgradeManager.Instance;
        public Action<string> OnUpgradeTextChanged;
        public Action<Sprite> OnUpgradeImageChanged;
        public Action OnUpgradedStart;
        public Action OnUpgradedEnd;
        public Sprite UpgradeSprite => upgradeSprite;
        public string UpgradeText => upgradeText;
        public float CurrentCost { get; protected set; }
        /// <summary>
        /// Rounds to the nearest whole number for display or payment, so a cost of 132.6 becomes
        /// 133.
        /// </summary>
        public int CurrentCostInt => Mathf.RoundToInt(CurrentCost);
        public string UpgradeKeyName => upgradeKeyName;
        /// <summary>
        /// The int cast drops the multiplier's fraction, so a multiplier of 1.7 adds one level to
        /// the purchased count.
        /// </summary>
        public int CurrentUpgradeLevel => (int)GlobalMultiplier + UpgradeLevelContainer;
        public int CostMultiplier => costMultiplier;
        public int MaxReachableLevel => maxReachableLevel;
        public int MaxLevelForMoney => maxLevelForMoney;
        public bool IsSinglePurchase => isSinglePurchase;
        public UpgradeType UpgradeType => upgradeType;
        public bool IsTemporaryForSession => isTemporaryForSession;
        /// <summary>
        /// Gives 0 unless the requirement is a CountRequirement, so price-based upgrades need no
        /// rewarded views.
        /// </summary>
        public virtual int RewardedCountToUnlock => (upgradeRequirement as CountRequirement)?.AdRequirement ?? 0;
        public virtual float UpgradeDuration => 0f;
        public virtual PopupButtonInteractionType PopupButtonInteractionType => PopupButtonInteractionType.Standard;

        public virtual RewardedPopupButtonPurchaseType
            RewardedPopupPurchaseType => RewardedPopupButtonPurchaseType.Normal;
        
        public bool IsResettable => isResettable;
        public bool ManuelStart => manuelStart;
        public bool IsActive { get; private set; }
        public bool PurchaseByOnlyRewarded => purchaseByOnlyRewarded;
        public bool HasGlobalMultiplier => hasGlobalMultiplier;

        private float GlobalMultiplier { get; set; }

        public UpgradeRequirement UpgradeRequirement
        {
            get
            {
                // Sets the back-reference on every read, so the requirement always points at the
                // instance asking for it, including a copy made by GetClone.
                upgradeRequirement.Upgrade = this;
                return upgradeRequirement;
            }
        }

        /// <summary>
        /// Every level lives on this one asset, so the next level's settings are its own.
        /// </summary>
        public UpgradeBase NextLevelUpgradeBase => this;

        /// <summary>
        /// A card can buy the next level until the upgrade reaches its highest level (0 means no
        /// limit).
        /// </summary>
        public PopupButtonInteractionType GetAccessRight() =>
            maxReachableLevel > 0 && CurrentUpgradeLevel >= maxReachableLevel
                ? PopupButtonInteractionType.NonInteractable
                : PopupButtonInteractionType.Interactable;

        public UpgradeSaveData GetSave()
        {
            // The saved level is CurrentUpgradeLevel, which includes the global multiplier part
            // and not only the purchased count.
            return new UpgradeSaveData
            {
                upgradeKeyName = upgradeKeyName,
                upgradeLevel = CurrentUpgradeLevel,
                upgradeCostPerLevel = costMultiplier,
                upgradeCost = CurrentCost,
                isActive = IsActive
            };
        }

        public void SetManuel(bool status) => manuelStart = status;
        public virtual void OnUpgradeInit() => CalculateCost();
        /// <summary>
        /// The cost is recalculated after the level increments, so CurrentCost is the price of the
        /// next level.
        /// </summary>
        public virtual void OnUpgraded()
        {
            // Start listeners still see the old level and cost; end listeners see the incremented
            // level and the next level's price.
            OnUpgradedStart?.Invoke();
            UpgradeLevelContainer++;
            CalculateCost();
            OnUpgradedEnd?.Invoke();
        }
        /// <summary>
        /// Only recomputes cost from the current level, so SetUpgradeLevel has to run before it
        /// when loading.
        /// </summary>
        public virtual void ApplyUpgradeFromSave() => CalculateCost();

        public virtual void RevertUpgrade()
        {
            UpgradeLevelContainer--;
            CalculateCost();
        }

        public virtual void ResetUpgrade()
        {
            UpgradeLevelContainer = 0;
            IsActive = false;
        }

        public void SetActiveStatus(bool status) => IsActive = status;

        public UpgradeBase GetClone()
        {
            // Unity's Instantiate copies the asset, so level, cost and active changes made on the
            // copy stay off the shared asset.
            return Instantiate(this);
        }

        /// <summary>
        /// These new values take effect only when CalculateCost next runs.
        /// </summary>
        public void ChangeStartCost(int newCost) => startCost = newCost;
        public void ChangeCostPerLevel(int newCost) => costMultiplier = newCost;
        public void SetUpgradeLevel(int targetLevel) => UpgradeLevelContainer = targetLevel;
        
        public virtual string GetNameText() => upgradeText;
        
        public virtual void CalculateCost()
        {
            // A single purchase keeps startCost, ignoring both the level and the boss percentage.
            if (IsSinglePurchase)
                CurrentCost = startCost;
            else
            {
                // The price grows linearly and is then scaled. For example, start 100, level 2 and
                // step 10 give 120. A boss percentage of 20 is halved to 10, giving a multiplier
                // of 1.1 and a cost of 132.
                CurrentCost = startCost + (CurrentUpgradeLevel * costMultiplier);
                float percentage=UpgradeManager.Instance.BossUpgradeCostIncreasePercentage;
                float additionalCost = percentage / 2;
                float multiplier =  1 + (additionalCost * 0.01f);
                CurrentCost *= multiplier;
            }
        }

        public virtual void ChangeUpgradeText(string targetText)
        {
            // The field is updated before the event fires, so listeners receive the new text.
            upgradeText = targetText;
            OnUpgradeTextChanged?.Invoke(upgradeText);
        }

        public virtual void ChangeUpgradeImage(Sprite targetSprite)
        {
            // The field is updated before the event fires, so listeners receive the new sprite.
            upgradeSprite = targetSprite;
            OnUpgradeImageChanged?.Invoke(upgradeSprite);
        }
        
    }
    
}
