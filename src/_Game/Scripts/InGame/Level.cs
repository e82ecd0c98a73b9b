using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using IxneNia.Scripts;

namespace _Game.Scripts.InGame
{
    /// <summary>
    /// A runner level: the level prefab the level manager loads, with the state of its end.
    /// </summary>
    public class Level : LevelMono
    {
        public bool IsWinContinue { get; set; }
        public bool Skipped { get; set; }
        public bool IsSpined { get; set; }

        /// <summary>
        /// Per-level store options: getEnabled lets the store offer a free skin on this level.
        /// </summary>
        public ImprovedOptions improvedOptions = new ImprovedOptions();
        [System.Serializable] public class ImprovedOptions { public bool getEnabled; }
        public bool LastLevel => LevelManager.Instance.Levels.Count - 1 == LevelManager.Instance.LevelIndex;

        /// <summary>
        /// What skipping the bonus wheel pays: the level's score.
        /// </summary>
        public float GetRewardAmount() => ScoreManager.Instance.LevelScore.Value;
    }
}
