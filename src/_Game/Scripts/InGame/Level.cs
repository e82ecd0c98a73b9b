using System;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.OperatorSystem;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using IxneNia.Scripts;
using UnityEngine;

namespace _Game.Scripts.InGame
{
    /// <summary>
    /// A runner level: the level prefab the level manager loads, with the state of its end.
    /// </summary>
    public class Level : LevelMono
    {
        [SerializeField] private LevelSettings levelSettings;
        [SerializeField] private float maxScoreValue = 100;
        [SerializeField] private float solidObjectValue;
        [SerializeField] private float spinMultiplier = 2;
        public long currentWallSum;

        public static Level Instance { get; private set; }
        public LevelSettings LevelSettingsSo => levelSettings;
        public SlotMachineManager SlotMachineManager => GetComponentInChildren<SlotMachineManager>();
        public float SpinMultiplier => spinMultiplier;
        public event Action OnWin;
        public event Action OnLose;
        public event Action OnLoseReverse;

        public bool IsWinContinue { get; set; }
        public bool Skipped { get; set; }
        public bool IsSpined { get; set; }

        /// <summary>
        /// Per-level store options: getEnabled lets the store offer a free skin on this level.
        /// </summary>
        public ImprovedOptions improvedOptions = new ImprovedOptions();
        [System.Serializable] public class ImprovedOptions { public bool getEnabled; }

        /// <summary>
        /// Hyper levels show no accessories.
        /// </summary>
        public LevelType levelType;
        public bool LastLevel => LevelManager.Instance.Levels.Count - 1 == LevelManager.Instance.LevelIndex;

        /// <summary>
        /// What skipping the bonus wheel pays: the level's score.
        /// </summary>
        public float GetRewardAmount() => ScoreManager.Instance.LevelScore.Value;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The value at which a collectable shows its full colour.
        /// </summary>
        public float GetMaxScoreValue() => maxScoreValue;

        /// <summary>
        /// What the level's obstacles add to their stun.
        /// </summary>
        public float GetSolidObject() => solidObjectValue;

        /// <summary>
        /// A collected stack's value counts for the level's score.
        /// </summary>
        public void PlayerCollect(CollectableStack collectableStack, int stackIndex)
        {
            ScoreManager.Instance.IncreaseScore((int)collectableStack.Value);
        }

        public override void FireLevelWinCase() => OnWin?.Invoke();

        public override void FireLevelFailCase() => OnLose?.Invoke();
    }

    /// <summary>
    /// A level's run settings.
    /// </summary>
    [Serializable]
    public class LevelSettings
    {
        /// <summary>
        /// Every this many levels, the run starts with two crowd members.
        /// </summary>
        public int LevelRequirement = 5;
        /// <summary>
        /// The value the win projectile's flight is timed against.
        /// </summary>
        public float Number = 100;
        public float CollectablePopDistancePower = 1;
    }

    public enum LevelType
    {
        Normal,
        Hyper
    }
}
