/*
 * Swaps the single LevelMono child under this object. Each load destroys the existing child and
 * asks the current level to load a new one from a level list entry's transform. LevelToPlay
 * chooses the entry. LoadNextLevel advances it, and once the fixed list is used up it switches to
 * random picks that skip the tutorial levels and the recently played levels kept in
 * previousLevelList. A saved level counter read from PlayerPrefsObject selects the first-run path.
 * The parameterless LoadLevel raises OnBeforeLevelLoad and OnAfterLevelLoad around its work; the
 * indexed overload raises neither.
 */
using System;
using System.Collections.Generic;
using _IxneNia.Scripts.Interfaces;
using IxneNia.Scripts;
using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    public class BaseLevelManager : MonoBehaviour, IInitializable
    {
        [SerializeField] private bool playSpecificLevel;
        [SerializeField] private List<LevelMono> levelList;
        [SerializeField] private List<LevelMono> randomLevelList;
        [SerializeField] private int levelToPlay;
        /// <summary>
        /// Lower bound for random picks, so indices below it are never chosen at random.
        /// </summary>
        [SerializeField] private int tutorialLevelCount;
        /// <summary>
        /// Dequeuing happens only when Count exceeds this before the enqueue. With 3, a queue of 4
        /// drops to 3 and grows back to 4, so up to previousLevelCount + 1 recent indices are kept.
        /// </summary>
        [SerializeField] private int previousLevelCount;

        /// <summary>
        /// Recent random picks, oldest first. SetPreviousLevelList replaces this queue as a whole.
        /// </summary>
        public Queue<int> previousLevelList { get; private set; } = new Queue<int>();
        private LevelMono _currentLevel;
        public LevelMono CurrentLevel => _currentLevel;
        public int CurrentLevelIndex { get; private set; }
        public bool PlaySpecificLevel => playSpecificLevel;
        public List<LevelMono> LevelList => levelList;
        public bool IsRandom { get; set; }

        public event EventHandler OnBeforeLevelLoad;
        public event EventHandler OnAfterLevelLoad;

        public int LevelToPlay
        {
            get => levelToPlay;
            set => levelToPlay = value;
        }

        /// <summary>
        /// The level placed under this manager in the scene is the first current level; each load
        /// replaces it.
        /// </summary>
        public virtual void Initialize()
        {
            _currentLevel = GetComponentInChildren<LevelMono>();
        }

        public void LoadLevel()
        {
            OnBeforeLevelLoad?.Invoke(this, null);
            // Unity's Destroy is deferred to the end of the frame, so CurrentLevel below is still
            // a live object when its LoadLevel is called.
            DestroyCurrentLevel();

            if (playSpecificLevel)
            {
                // In specific-level mode, LevelList[LevelToPlay] is loaded with no counter check.
                _currentLevel = CurrentLevel.LoadLevel(LevelList[LevelToPlay].transform);
                CurrentLevelIndex = LevelToPlay;
            }
            else
            {
                // A zero counter means a first run; that run loads LevelList[LevelToPlay] and
                // returns before OnAfterLevelLoad is raised.
                if (PlayerPrefsObject.GetInt(ES3Keys.GetKey(PrefKey.CurrentLevelCounter), 0) == 0)
                {
                    _currentLevel = CurrentLevel.LoadLevel(LevelList[LevelToPlay].transform);
                    CurrentLevelIndex = LevelToPlay;
                    return;
                }

                var currentLevel = CurrentLevel;

                if (currentLevel != null)
                {
                    _currentLevel = currentLevel.LoadLevel(LevelList[LevelToPlay].transform);
                    CurrentLevelIndex = LevelToPlay;
                }
                else
                {
                    // With no current level, the first list entry is loaded from a child found
                    // again by search.
                    currentLevel = GetComponentInChildren<LevelMono>();

                    _currentLevel = currentLevel.LoadLevel(LevelList[0].transform);
                    CurrentLevelIndex = 0;
                }
            }

            OnAfterLevelLoad?.Invoke(this, null);
        }

        public void LoadNextLevel()
        {
            // The increment comes before the check, so the comparison sees the next index. With 10
            // levels and LevelToPlay at 9, it becomes 10 and the switch to random happens.
            LevelToPlay++;

            if (PlaySpecificLevel)
            {
                LoadLevel();
                return;
            }

            // Once the fixed list is used up, later levels are random picks and IsRandom marks
            // that; LoadRandom queues the pick as a recent level and loads it.
            if (IsRandom || LevelToPlay >= LevelList.Count)
            {
                IsRandom = true;
                LoadRandom();
            }
            else
            {
                IsRandom = false;
                LoadLevel();
            }
        }

        public void LoadRandom()
        {
            var randomLevelIndex = RandomizeLevelIndex();

            while (previousLevelList.Contains(randomLevelIndex))
            {
                randomLevelIndex = RandomizeLevelIndex();
            }

            if (previousLevelList.Count > previousLevelCount)
            {
                previousLevelList.Dequeue();
            }

            previousLevelList.Enqueue(randomLevelIndex);
            LevelToPlay = randomLevelIndex;
            LoadLevel();
        }

        /// <summary>
        /// Loads by index without raising events and without changing LevelToPlay, IsRandom or the
        /// recent queue.
        /// </summary>
        public void LoadLevel(int levelIndex)
        {
            DestroyCurrentLevel();
            _currentLevel = CurrentLevel.LoadLevel(levelList[levelIndex].transform);
            CurrentLevelIndex = levelIndex;
        }

        /// <summary>
        /// The pick is not enqueued, so it doesn't count as a recent level.
        /// </summary>
        public void SetRandomLevelIndex()
        {
            LevelToPlay = RandomizeLevelIndex();
        }

        int RandomizeLevelIndex()
        {
            // The integer Range excludes its maximum, so with 3 tutorial levels and 10 levels the
            // result lies in 3..9. Picks found in the recent queue are redrawn.
            var randomLevel = UnityEngine.Random.Range(tutorialLevelCount, LevelList.Count);

            while (previousLevelList.Contains(randomLevel))
            {
                randomLevel = UnityEngine.Random.Range(tutorialLevelCount, LevelList.Count);
            }

            return randomLevel;
        }

        void DestroyCurrentLevel()
        {
            // Only the first LevelMono found on this object or under it is destroyed.
            var level = GetComponentInChildren<LevelMono>();

            if (level != null)
            {
                Destroy(level.gameObject);
            }
        }

        /// <summary>
        /// Changes only the index; nothing is loaded.
        /// </summary>
        public void SetCurrentLevelIndex(int index)
        {
            CurrentLevelIndex = index;
        }

        public void SetPreviousLevelList(Queue<int> previousLevelList)
        {
            this.previousLevelList = previousLevelList;
        }
    }
}
