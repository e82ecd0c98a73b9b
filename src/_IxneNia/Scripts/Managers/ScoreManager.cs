using System;
using _IxneNia.Scripts.Interfaces;
using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    /// <summary>
    /// Tracks two running totals: the game score and the score for the current level, which can be
    /// reset on its own.
    /// </summary>
    public class ScoreManager : MonoBehaviour, IInitializable
    {
        [SerializeField] private bool startWithScore;
        [SerializeField] private int scoreToStart;
        private int _gameScore;
        private int _levelScore;

        public int GameScore => _gameScore;
        
        public event EventHandler OnScoreIncreased;
        public event EventHandler OnScoreDecreased;

        public Action OnScoreIncreasedAction;
        public Action OnScoreDecreasedAction;
        
        public void Initialize()
        {
            
        }

        public void ResetLevelScore()
        {
            _levelScore = 0;
        }

        public void IncreaseScore(int valueToIncrease)
        {
            // Increases are not clamped, so a negative argument lowers both totals below what
            // DecreaseScore would allow.
            _gameScore += valueToIncrease;
            _levelScore += valueToIncrease;
            OnScoreIncreasedAction?.Invoke();
        }

        /// <summary>
        /// Both totals are clamped at zero, so decreasing 5 from a score of 3 leaves 0, not -2.
        /// </summary>
        public void DecreaseScore(int valueToDecrease)
        {
            _gameScore -= valueToDecrease;
            if(_gameScore < 0) _gameScore = 0;
            _levelScore -= valueToDecrease;
            if(_levelScore < 0) _levelScore = 0;
            OnScoreDecreasedAction?.Invoke();
        }
    }
}
