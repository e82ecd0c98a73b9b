using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Managers;
using UnityEngine;

namespace _Game.GenericSystems.StartUpgradeSystem
{
    /// <summary>
    /// The start upgrades' levels, kept in the save (incomeLevel and valueLevel) and handed to the
    /// player of the run.
    /// </summary>
    public static class StartUpgradeSaveController
    {
        public static StartUpgradeData StartData { get; } = new StartUpgradeData();

        private static LocalDiskSaveManager SaveManager => GameManager.Instance.SaveManager;

        public static void Save() => SaveManager.Save();

        /// <summary>
        /// The run takes each bought start upgrade's value at its level (one still at level 0 is
        /// left out): the Level upgrade's as the value of the crowd's stacks, the Income upgrade's
        /// as its income.
        /// </summary>
        public static void ApplyAll()
        {
            foreach (var button in Object.FindObjectsOfType<StartUpgradeButton>())
            {
                if (button.GetLevel() == 0) continue;
                if (button.StartType == StartUpgradeButton.StartTypes.Level)
                    Player.Instance.UpgradeValueLevel(button.GetValue());
                else
                    Player.Instance.UpgradeIncome(button.GetValue());
            }
        }
    }

    public class StartUpgradeData
    {
        private static ActiveSaveData Data => GameManager.Instance.SaveManager.ActiveData;

        /// <summary>
        /// The highest level a start upgrade shows a price for.
        /// </summary>
        public int maxLimitIncome = 20;

        public int incomeUpgradeLevel
        {
            get => Data.incomeLevel;
            set => Data.incomeLevel = value;
        }

        public int levelUpgradeLevel
        {
            get => Data.valueLevel;
            set => Data.valueLevel = value;
        }
    }
}
