/*
 * Raises one saved start level, either income or level depending on the serialized type, by
 * spending points or by watching an ad. A tap or the global OnUpgrade event takes one of two
 * paths: points mode takes the curve price from the score, and ad mode requests an ad whose
 * OnReward grants the level later. Each upgrade writes the shared StartUpgradeSaveController data,
 * asks an active StartUpgradeManager to re-pick every button's mode, saves, applies the upgrades
 * and refreshes this button's texts. Taps do nothing until Build has added the click listener.
 */
using System;
using System.Collections.Generic;
using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.InGame;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Game.GenericSystems.StartUpgradeSystem
{
    public class StartUpgradeButton : MonoBehaviour, IAdReward
    {
        /// <summary>
        /// Chooses which saved level GetLevel reads and Upgrade raises; the manager's instant
        /// upgrades find buttons by it.
        /// </summary>
        [SerializeField] private StartTypes startTypes;
        [SerializeField] private Button targetButton;
        [SerializeField] private TextMeshProUGUI upgradeLevelTextField;
        [SerializeField] private TextMeshProUGUI upgradePriceTextField;
        /// <summary>
        /// Active in points mode (EnablePurchase) and inactive in ad mode (DisablePurchase).
        /// </summary>
        [SerializeField] private GameObject disableRoot;
        /// <summary>
        /// These objects are shown in ad mode and hidden in points mode.
        /// </summary>
        [SerializeField] private List<GameObject> openOnRewarded;
        /// <summary>
        /// Shown in points mode and hidden in ad mode, the mirror of openOnRewarded.
        /// </summary>
        [SerializeField] private List<GameObject> closeOnRewarded;
        /// <summary>
        /// Sampled one step past the current level, so it gives the cost of the next level.
        /// </summary>
        [SerializeField] private AnimationCurve priceCurve;
        [SerializeField] private AnimationCurve valueCurve;

        public Button TargetButton => targetButton;

        public TextMeshProUGUI UpgradeLevelTextField => upgradeLevelTextField;

        public TextMeshProUGUI UpgradePriceTextField => upgradePriceTextField;

        public GameObject DisableRoot => disableRoot;
        
        private ScoreManager ScoreManager => ScoreManager.Instance;

        /// <summary>
        /// True means the button buys with points; false means a tap shows an ad that gives the
        /// level.
        /// </summary>
        public bool IsRewarded { get; set; }

        private GameManager GameManager => GameManager.Instance;
        public StartTypes StartType => startTypes;

        public enum StartTypes
        {
            Income,
            Level
        }

        private void Awake()
        {
            // Each button whose Awake has run subscribes, so one OnUpgrade event runs the
            // purchase-or-ad path on all of them.
            EventManager.AddListener("OnUpgrade", (Action)OnUpgrade);
        }

        private void OnDestroy()
        {
            // Removes the handler Awake added, so a destroyed button stops reacting to the event.
            EventManager.RemoveListener("OnUpgrade", (Action)OnUpgrade);
        }

        public void Build()
        {
            // Adds a new listener on each call, so Build should run once per button, as the
            // manager's Start does.
            targetButton.onClick.AddListener(() =>
            {
                if (IsRewarded)
                {
                    // With too few points the tap does nothing; no ad is offered in this mode.
                    if (ScoreManager.GameScore < GetPrice()) return;


                    if (TryPurchase(ScoreManager.GameScore))
                    {
                        Upgrade();
                    }
                }
                else
                {
                    // A tap in ad mode only requests the ad; OnReward later gives the level.
                    GameManager.AdManager.RewardAd(this);
                }
            });
        }

        /// <summary>
        /// Copies the mode from the first StartUpgradeButton the scene search finds, so scene
        /// contents decide the result.
        /// </summary>
        public void CheckChange()
        {
            var startUpgradeButton = FindObjectOfType<StartUpgradeButton>();
            // If the search returns this button, the mode stays as it was; copying ad mode leaves
            // the shown objects unchanged.
            IsRewarded = startUpgradeButton.IsRewarded;

            if (IsRewarded)
            {
                EnablePurchase();
            }
        }

        public int GetLevel()
        {
            return StartType == StartTypes.Income
                ? StartUpgradeSaveController.StartData.incomeUpgradeLevel
                : StartUpgradeSaveController.StartData.levelUpgradeLevel;
        }

        public int GetPrice()
        {
            // At level 2 the curve is read at 3, and a sample of 149.8 truncates to a price of
            // 149.
            return (int)priceCurve.Evaluate(GetLevel() + 1);
        }

        public int GetValue()
        {
            // Truncates toward zero, so a curve value of 2.9 gives 2.
            return (int)GetValueFloat();
        }

        /// <summary>
        /// The value curve sampled at the current level.
        /// </summary>
        public float GetValueFloat()
        {
            return valueCurve.Evaluate(GetLevel());
        }

        public void OnUpgrade()
        {
            if (IsRewarded)
            {
                // Same path as the click handler in Build, reached through the OnUpgrade event.
                if (ScoreManager.GameScore < GetPrice()) return;


                if (TryPurchase(ScoreManager.GameScore))
                {
                    Upgrade();
                }
            }
            else
            {
                GameManager.AdManager.RewardAd(this);
            }
        }

        public void Upgrade(int value = 1)
        {
            // The value is added without a clamp, so the instant upgrades can raise several levels
            // at once at no cost.
            if (StartType == StartTypes.Income)
            {
                StartUpgradeSaveController.StartData.incomeUpgradeLevel += value;
            }
            else if (StartType == StartTypes.Level)
            {
                StartUpgradeSaveController.StartData.levelUpgradeLevel += value;
            }

            // The open panel's Open re-checks every button's mode against current points.
            StartUpgradeManager upgradeManager = FindObjectOfType<StartUpgradeManager>();
            // FindObjectOfType returns only active objects, so a closed panel is not reopened and
            // no mode refresh happens.
            if (upgradeManager)
            {
                upgradeManager.Open();
            }

            // Saving follows the level change so the new count persists; ApplyAll then applies the
            // saved upgrades, as DelayedStart does at level start.
            StartUpgradeSaveController.Save();
            StartUpgradeSaveController.ApplyAll();
            // Texts come last, from the new level.
            SetPriceText(GetPrice());
            SetLevelText(GetLevel());
        }

        /// <summary>
        /// Open calls this when the score covers the price.
        /// </summary>
        public void TurnRewarded()
        {
            IsRewarded = true;
            EnablePurchase();
        }

        /// <summary>
        /// Open calls this when the score is below the price.
        /// </summary>
        public void TurnPrice()
        {
            IsRewarded = false;
            DisablePurchase();
        }

        private void DisablePurchase()
        {
            DisableRoot.gameObject.SetActive(false);

            foreach (var o in closeOnRewarded)
            {
                o.SetActive(false);
            }

            foreach (var o in openOnRewarded)
            {
                o.SetActive(true);
            }
        }

        private void EnablePurchase()
        {
            DisableRoot.gameObject.SetActive(true);

            foreach (var o in closeOnRewarded)
            {
                o.SetActive(true);
            }

            foreach (var o in openOnRewarded)
            {
                o.SetActive(false);
            }
        }

        public void SetPriceText(int value)
        {
            if (upgradePriceTextField)
            {
                // When the level equals maxLimitIncome, the price reads MAX instead of a number.
                if (GetLevel() != StartUpgradeSaveController.StartData.maxLimitIncome)
                    upgradePriceTextField.text = value.ToString();
                else
                    upgradePriceTextField.text = "MAX";
            }
        }

        public void SetLevelText(int value)
        {
            if (upgradeLevelTextField)
            {
                if (GetLevel() != StartUpgradeSaveController.StartData.maxLimitIncome)
                    upgradeLevelTextField.text = (value + 1).ToString();
                else
                    upgradeLevelTextField.text = "MAX";
            }
        }


        /// <summary>
        /// Deducts the price from the score as a side effect, so callers must not deduct the same
        /// price again.
        /// </summary>
        public bool TryPurchase(int currentPoint)
        {
            // Equality is enough: with 100 points and a price of 100, the purchase succeeds and
            // the score drops to 0.
            if (currentPoint >= GetPrice())
            {
                ScoreManager.DecreaseScore(GetPrice());
                return true;
            }
            else
            {
                return false;
            }
        }

        #region AD

        /// <summary>
        /// A watched ad gives the level.
        /// </summary>
        public void OnReward()
        {
            Upgrade();
        }

        /// <summary>
        /// A failed or skipped ad grants nothing, so level and score stay unchanged.
        /// </summary>
        public void OnRewardFailed()
        {
        }

        public void OnRewardSkipped()
        {
        }

        public string GetRewardName()
        {
            return "gems";
        }

        public float GetRewardAmount()
        {
            // The ad grants one level and no amount.
            return 0;
        }

        #endregion
    }
}
