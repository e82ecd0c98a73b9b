using System.Collections.Generic;
using _Game.Scripts.InGame;
using _Game.Scripts.InGame.CollectableScripts;
using _IxneNia.Scripts.Managers;
using IxneNia.Scripts;
using UnityEngine;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// The game's level manager: the framework's level choice, plus the level number the player
    /// sees, which keeps counting after the fixed list turns to random levels.
    /// </summary>
    public class LevelManager : BaseLevelManager
    {
        public static LevelManager Instance { get; private set; }

        /// <summary>
        /// A main collectable the level already has, so the player spawns none.
        /// </summary>
        public CollectablePlayer MainPlayerReference { get; set; }

        public int LevelNumber { get; set; } = 1;
        public new Level CurrentLevel => base.CurrentLevel as Level;
        public List<LevelMono> Levels => LevelList;
        public int LevelIndex => CurrentLevelIndex;
        /// <summary>
        /// Until a level prefab has loaded, the current level is the scene's placeholder, so the
        /// index is the one to play (the saved one at launch).
        /// </summary>
        public LevelPair LevelPair => new LevelPair(_levelLoaded && base.CurrentLevel != null ? base.CurrentLevel.LevelIndex : LevelToPlay, LevelNumber);
        private bool _levelLoaded;

        private void Awake()
        {
            Instance = this;
            OnBeforeLevelLoad += (sender, args) => _levelLoaded = true;
        }

        public void SetIsRandom(bool isRandom) => IsRandom = isRandom;

        public bool HasChallanges() => base.CurrentLevel != null && base.CurrentLevel.ChallengeTransformList.Count > 0;

        public bool HasHardChallanges() => base.CurrentLevel != null && base.CurrentLevel.ActiveCheckPointAmount > 0;
    }

    /// <summary>
    /// The current level's own index in the level list and the number shown to the player.
    /// </summary>
    public readonly struct LevelPair
    {
        public int LevelIndex { get; }
        public int TrueLevelNumber { get; }

        public LevelPair(int levelIndex, int trueLevelNumber)
        {
            LevelIndex = levelIndex;
            TrueLevelNumber = trueLevelNumber;
        }
    }
}
