using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Managers;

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
        /// The run takes the saved levels: the value level for its crowd, the income level for its
        /// earnings.
        /// </summary>
        public static void ApplyAll()
        {
            if (Player.Instance == null) return;
            Player.Instance.UpgradeValueLevel(StartData.levelUpgradeLevel);
            Player.Instance.UpgradeIncome(StartData.incomeUpgradeLevel);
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
