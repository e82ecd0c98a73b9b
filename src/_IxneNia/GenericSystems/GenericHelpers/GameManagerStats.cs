namespace _IxneNia.GenericSystems.PlayerDatas
{
    /// <summary>
    /// Session counts of what the popup cards sold.
    /// </summary>
    public class GameManagerStats
    {
        public static GameManagerStats Instance { get; } = new GameManagerStats();

        public Stats stats = new Stats();

        public class Stats
        {
            public int offersBought;
            public int powerUpsBought;
        }
    }
}
