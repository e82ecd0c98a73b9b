using System.Collections.Generic;
using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Managers;
using IxneNia.Scripts.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Game.GenericSystems.StartUpgradeSystem
{
    /// <summary>
    /// Serves one upgrade, chosen by StartType, and is also the ad callback target, so a finished
    /// ad can unlock purchase mode.
    /// </summary>
    public class StartUpgradeButton : MonoBehaviour, IAdReward
    {
        [SerializeField] private StartTypes startTypes;
        [SerializeField] private Button targetButton;
        [SerializeField] private TextMeshProUGUI upgradeLevelTextField;
        [SerializeField] private TextMeshProUGUI upgradePriceTextField;
        [SerializeField] private GameObject disableRoot;
        [SerializeField] private List<GameObject> openOnRewarded;
        [SerializeField] private List<GameObject> closeOnRewarded;
        [SerializeField] private AnimationCurve priceCurve;
        [SerializeField] private AnimationCurve valueCurve;

        public Button TargetButton => targetButton;

        public TextMeshProUGUI UpgradeLevelTextField => upgradeLevelTextField;

        public TextMeshProUGUI UpgradePriceTextField => upgradePriceTextField;

        public GameObject DisableRoot => disableRoot;
        
        private Player Player => GameManager.Player;
        private ScoreManager ScoreManager => ScoreManager.Instance;

        /// <summary>
        /// True means the button buys with points; false means a tap shows an ad first.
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
            // Every instance listens to the same "OnUpgrade" signal, so one raise runs OnUpgrade
            // on each button that has woken.
            GameManager.Core.Signal<SU>("OnUpgrade").AddListener(OnUpgrade);
        }

        public void Build()
        {
            // Build adds a listener on each call; calling it twice makes one tap run the handler
            // twice.
            targetButton.onClick.AddListener(() =>
            {
                if (IsRewarded)
                {
                    if (Player.worldPoints < GetPrice()) return;


                    if (TryPurchase(Player.ScorePoint))
                    {
                        ScoreManager.DecreasePoint(GetPrice());
                        Upgrade();
                        SaveManager.Current.SaveArea();
                        SaveManager.Current.SaveObjects();
                        SaveManager.Current.SaveGameData();
                    }
                }
                else
                {
                    // A tap in ad mode only requests the ad; OnReward later switches the button to
                    // purchase mode.
                    GameManager.Core.rewardManager.ShowReward(this);
                }
            });
        }

        /// <summary>
        /// Copies the mode from the first ShopUpgradeButton the scene search finds, so scene
        /// contents decide the result.
        /// </summary>
        public void CheckChange()
        {
            var shopUpgradeButton = FindObjectOfType<ShopUpgradeButton>();
            IsRewarded = shopUpgradeButton.IsRewarded;

            if (IsRewarded)
            {
                // Only the switch into purchase mode updates visuals here; a false value leaves
                // the objects as they were.
                EnablePurchase();
            }
        }

        public int GetLevel()
        {
            return StartType == StartTypes.Income
                ? StartUpgradeSaveController.StartData.incomeUpgradeLevel
                : StartUpgradeSaveController.StartData.levelUpgradeLevel;
        }

        /// <summary>
        /// The curve is sampled at the next level and truncated toward zero, e.g. level 2 samples
        /// 3, and 149.9 becomes 149.
        /// </summary>
        public int GetPrice()
        {
            return (int)priceCurve.Evaluate(GetLevel() + 1);
        }

        public int GetValue()
        {
            // Only the Income type uses the level data; Level always returns 1.
            return StartType == StartTypes.Income ? LevelManager.Instance.Level.Data.indexRate * 2 : 1;
        }

        public float GetValueFloat()
        {
            // For Income, an indexRate of 5 gives 5 / 10 * 2 = 1.0. For Level, reward /
            // scoreRequired is float division, so a scoreRequired of 0 gives infinity or NaN, not
            // an exception.
            return StartType == StartTypes.Income
                ? LevelManager.Instance.Level.Data.indexRate / 10f * 2
                : (float)LevelManager.Instance.Level.Data.reward / LevelManager.Instance.Level.Data.scoreRequired;
        }

        public void OnUpgrade()
        {
            if (IsRewarded)
            {
                if (Player.ScorePoint < GetPrice()) return;


                if (TryPurchase(Player.ScorePoint))
                {
                    ScoreManager.DecreasePoint(GetPrice());
                    Upgrade();
                    SaveManager.Current.SaveArea();
                    SaveManager.Current.SaveObjects();
                    SaveManager.Current.SaveGameData();
                }
            }
            else
            {
                GameManager.Core.rewardManager.ShowReward(this);
            }
        }

        /// <summary>
        /// value may exceed 1 when levels are granted directly, as the manager's instant upgrades
        /// do.
        /// </summary>
        public void Upgrade(int value = 1)
        {
            if (StartType == StartTypes.Income)
            {
                StartUpgradeSaveController.StartData.incomeUpgradeLevel += value;
            }
            else if (StartType == StartTypes.Level)
            {
                StartUpgradeSaveController.StartData.levelUpgradeLevel += value;
            }

            // Closing the panel runs the manager's Close, which re-checks every button's mode
            // against current points.
            StartUpgradeManager upgradeManager = FindObjectOfType<StartUpgradeManager>();
            if (upgradeManager)
            {
                upgradeManager.Close();
            }

            // The level is saved before ApplyAll, so a save failure never leaves applied values
            // unsaved.
            StartUpgradeSaveController.Save();
            StartUpgradeSaveController.ApplyAll();
        }

        public void TurnRewarded()
        {
            IsRewarded = true;
            EnablePurchase();
        }

        public void TurnPrice()
        {
            IsRewarded = false;
            DisablePurchase();
        }

        /// <summary>
        /// Price mode: hides the priced part and shows the ad-only objects.
        /// </summary>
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
                // The max marker appears only when the level equals the limit exactly; a level
                // above the limit shows a number again.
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
                // The shown level is 1-based: stored level 0 displays "1".
                if (GetLevel() != StartUpgradeSaveController.StartData.maxLimitIncome)
                    upgradeLevelTextField.text = (value + 1).ToString();
                else
                    upgradeLevelTextField.text = "MAX";
            }
        }


        /// <summary>
        /// Deducts from ScorePoint as a side effect, so callers must not deduct the same price
        /// again.
        /// </summary>
        public bool TryPurchase(int currentPoint)
        {
            if (currentPoint >= GetPrice())
            {
                GameManager.Player.ScorePoint -= GetPrice();
                return true;
            }
            else
            {
                return false;
            }
        }

        #region AD

        public void OnReward()
        {
            TurnRewarded();
        }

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
            // The ad unlocks purchase mode and grants no amount.
            return 0;
        }

        #endregion
    }
}
