/*
 * Shows and hides the start-upgrade panel and sets up its buttons. Start builds each listed button
 * and fills its texts, then hooks level start so the saved upgrades are applied for each run. Open
 * picks points or ad mode per button from the current score, and buttons call it again after each
 * upgrade. The instant methods raise a level without charging points.
 */
using System.Collections.Generic;
using _Game.Scripts.InGame;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using UnityEngine;

namespace _Game.GenericSystems.StartUpgradeSystem
{
    public class StartUpgradeManager : MonoBehaviour
    {
        /// <summary>
        /// Only listed buttons get a click listener from Start and a mode from Open.
        /// </summary>
        [Header("Upgrade System")] [SerializeField]
        private List<StartUpgradeButton> startUpgradeButtonList;

        [SerializeField] private Transform mainRoot;

        private Level CurrentLevel => LevelManager.Instance.CurrentLevel;

        private void Start()
        {
            foreach (var startUpgradeButton in startUpgradeButtonList)
            {
                startUpgradeButton.Build();
                startUpgradeButton.SetPriceText(startUpgradeButton.GetPrice());
                startUpgradeButton.SetLevelText(startUpgradeButton.GetLevel());
            }

            // DelayedStart runs on every level start, not only the first.
            UIManager.Instance.OnLevelStarted += (sender, args) => DelayedStart();
        }

        /// <summary>
        /// When a level starts, its run takes the saved start upgrades.
        /// </summary>
        private void DelayedStart()
        {
            StartUpgradeSaveController.ApplyAll();
        }

        public void Open()
        {
            gameObject.SetActive(true);

            foreach (var startUpgradeButton in startUpgradeButtonList)
            {
                var scorePoint = ScoreManager.Instance.GameScore;
                // With 120 points, a button priced 100 turns to points mode and one priced 150 to
                // ad mode.
                if (scorePoint >= startUpgradeButton.GetPrice())
                {
                    startUpgradeButton.TurnRewarded();
                }
                else
                {
                    startUpgradeButton.TurnPrice();
                }
            }
        }

        public void InstantUpgradeScoreLevel(int increaseLevel)
        {
            StartUpgradeButton startUpgradeButton =
                startUpgradeButtonList.Find(x => x.StartType == StartUpgradeButton.StartTypes.Level);
            startUpgradeButton.Upgrade(increaseLevel);
        }

        public void InstantUpgradeIncome(int increaseLevel)
        {
            StartUpgradeButton startUpgradeButton =
                startUpgradeButtonList.Find(x => x.StartType == StartUpgradeButton.StartTypes.Income);
            startUpgradeButton.Upgrade(increaseLevel);
        }

        public void Close()
        {
            // While inactive, this manager is not found by StartUpgradeButton.Upgrade.
            gameObject.SetActive(false);
        }
    }
}
