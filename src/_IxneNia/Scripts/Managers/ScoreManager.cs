/*
 * Keeps two integer scores, one for the whole game and one for the current level, and announces
 * each change. IncreaseScore adds to both. DecreaseScore subtracts from both and clamps each at
 * zero separately: with game 10 and level 3, decreasing by 5 leaves 5 and 0. Each change invokes
 * the Action field before the matching event. Awake publishes the component as the static Instance
 * and builds LevelScore, a wrapper that reads and writes the private level total.
 */
using System;
using _IxneNia.Scripts.Interfaces;
using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    public class ScoreManager : MonoBehaviour, IInitializable
    {
        [SerializeField] private bool startWithScore;
        [SerializeField] private int scoreToStart;
        private int _gameScore;
        private int _levelScore;

        public int GameScore => _gameScore;
        /// <summary>
        /// Set in Awake, so the last ScoreManager to wake is the one published.
        /// </summary>
        public static ScoreManager Instance { get; private set; }

        /// <summary>
        /// The current level's total, which the bonus wheel may multiply in place.
        /// </summary>
        public ScoreValue LevelScore { get; private set; }
        
        public event EventHandler OnScoreIncreased;
        public event EventHandler OnScoreDecreased;

        public Action OnScoreIncreasedAction;
        public Action OnScoreDecreasedAction;
        
        private void Awake()
        {
            Instance = this;
            LevelScore = new ScoreValue(this);
        }

        public void Initialize()
        {
            if (startWithScore) _gameScore = scoreToStart;
        }

        public void ResetLevelScore()
        {
            _levelScore = 0;
        }

        public void IncreaseScore(int valueToIncrease)
        {
            _gameScore += valueToIncrease;
            _levelScore += valueToIncrease;
            OnScoreIncreasedAction?.Invoke();
            OnScoreIncreased?.Invoke(this, EventArgs.Empty);
        }

        public void DecreaseScore(int valueToDecrease)
        {
            _gameScore -= valueToDecrease;
            if(_gameScore < 0) _gameScore = 0;
            _levelScore -= valueToDecrease;
            if(_levelScore < 0) _levelScore = 0;
            OnScoreDecreasedAction?.Invoke();
            OnScoreDecreased?.Invoke(this, EventArgs.Empty);
        }

        public class ScoreValue
        {
            private readonly ScoreManager _owner;
            public ScoreValue(ScoreManager owner) => _owner = owner;

            public int Value
            {
                get => _owner._levelScore;
                // Writes skip both the events and the zero clamp.
                set => _owner._levelScore = value;
            }
        }
    }
}
