using System.Collections;
using System.Collections.Generic;
using _Game.Scripts.InGame.Cosmetic.Inventory;
using _Game.Scripts.InGame.Cosmetic.Manager;
using _Game.Scripts.InGame.Features;
using _Game.Scripts.InGame.Utils;
using _Game.Scripts.Zones;
using IxneNia.GenericSystems.EconomySystem;
using IxneNia.GenericSystems.UpgradeSystem;
using IxneNia.GenericSystems.ZoneSystems.ZoneScripts;
using IxneNia.Scripts.Controllers.LevelSystem;
using IxneNia.Scripts.Managers;
using IxneNia.Scripts.Managers.PlatformServices;
using IxneNia.Scripts.SaveSystem;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _Game.Scripts.Managers
{
    public class GameManager : BaseGameManager<LevelManager, UIManager, ActiveSaveData, UpgradeManager, CameraManager, InputManager, ScoreManager, HapticManager, PoolManager, LocalDiskSaveManager>
    {
        private bool _isInitialized;
        
        [SerializeField] private AnimationCurve randomMultiplierCurve;
        [SerializeField] private int maxRandomLevel;
        [SerializeField]
        private RemoteMaterialChanger remoteMaterialChanger;

        public bool IsAuto { get; set; }

        public bool IsAutoEconomy => IsAuto && LevelManager.Instance.HasChallanges() == false &&
                                     LevelManager.Instance.HasHardChallanges() == false;

        public bool UseAutoMinMax => IsAutoEconomy == false;
        public float AutoMin => 0.03f;
        public float AutoMax => 0.05f;
        public AudioManager AudioManager { get; private set; }

        public SettingsManager SettingsManager { get; set; }

        public AnimationCurve RandomMultiplierCurve => randomMultiplierCurve;
        public int MAXRandomLevel => maxRandomLevel;
        public RemoteMaterialChanger MaterialChanger => remoteMaterialChanger;

        protected override void Awake()
        {
            base.Awake();
            
            AudioManager = new AudioManager();
            AudioManager.Initialize();
            
            SettingsManager = new SettingsManager();
        }

        /// <summary>
        /// If there is no active save, this returns early and _isInitialized stays false.
        /// Subsystems therefore get save data only when a save is found.
        /// </summary>
        public override void Initialize()
        {
            LevelManager.Instance.Initialize(null);
            UIManager.Instance.Initialize();
            FadePanel.Instance.Initialize();


            if (SaveManager != null)
            {
                // Load saved level at first launch
                if (SaveManager.FindActiveSaveData() == false) return;
                
                // Economy and zones load from the save before the level fields are set. Currency
                // kept in PlayerPrefs is added on top of the loaded amounts, not used to replace
                // them.
                var econMan = EconomyManager.Instance;
                econMan.LoadSaveData(SaveManager.ActiveData);
                econMan.AddPremiumCurrency(PlayerPrefs.GetInt(Constants.PrefKeys.MoneyKey));
                econMan.AddSoftCurrency(PlayerPrefs.GetInt(Constants.PrefKeys.SoftMoneyKey));
                
                var zoneManager = ZoneManager.Instance;
                zoneManager.LoadSaveData(SaveManager.ActiveData);
                
                
                SetLevelNumber(SaveManager.ActiveData.levelNumber);
                SetLevelIndex(SaveManager.ActiveData.levelIndex);
                LevelManager.Instance.SetIsRandom(SaveManager.ActiveData.isRandom);
                
                SetPreviousLevelIndexList(SaveManager.ActiveData.previousLevelIndexList);

                // The material is chosen from LevelPair.LevelIndex, which reflects the save only
                // after SetLevelIndex above has run.
                MaterialChanger.SetMaterialBasedOnLevel(GameManager.Instance.LevelPair.LevelIndex);
                
                _isInitialized = true;
            }

            
        }

        public void ExecuteWinCaseSaveActions()
        {
            CalculateScoreForSave();
            CalculateLevelNumberForSave();
            CalculateLevelIndexForSave();
        }

        public void ExecuteFailCaseSaveActions()
        {
        }

        /// <summary>
        /// Picks the level to store for the next launch. By default it stores the current level's
        /// own LevelIndex, not the advanced loop index. In auto mode it may store the last level's
        /// LevelIndex instead.
        /// </summary>
        void CalculateLevelIndexForSave()
        {
            var previousLevelIndex = LevelManager.Instance.Levels[LevelManager.Instance.LevelIndex].LevelIndex;
            var levelIndex = LevelManager.Instance.LevelIndex;
            var checkLevel = 0;
            
            // Eger leveller bitmisse ilk levela döner
            if (levelIndex + 1 < LevelManager.Instance.Levels.Count)
                levelIndex += 1;
            else
                levelIndex = 0;

            if (IsAuto && levelIndex != 0)
            {
                var previousLevel = LevelManager.Instance.Levels[LevelManager.Instance.LevelIndex];
                var nextLevel = LevelManager.Instance.Levels[levelIndex];

                var challangeAmount = previousLevel.ChallengeTransformList.Count;
                // DynamicChallangeIndex lives in PlayerPrefs, outside ActiveSaveData. It is raised
                // only when the previous level had fewer challenges than nextCount/3 - 2, clamped
                // to 1..3. For example, 12 challenges give 2.
                var currentIndex = PlayerPrefs.GetInt("DynamicChallangeIndex");
                // Random.Range(int,int) excludes its upper bound, so this adds 1 or 2.
                var sum = currentIndex + UnityEngine.Random.Range(1, 3);
                var averageChallangeAmount = Mathf.Clamp(nextLevel.ChallengeTransformList.Count / 3 - 2, 1, 3);

                if (challangeAmount < averageChallangeAmount)
                {
                    var leftDifference = averageChallangeAmount - challangeAmount;
                    var incrementAmount = leftDifference - 1;
                
                    PlayerPrefs.SetInt("DynamicChallangeIndex", sum + incrementAmount);
                }

                // if max checkpoint reached close the check
                if (previousLevel.ActiveCheckPointAmount + 1 < previousLevel.ChallengeTransformList.Count)
                    checkLevel = UnityEngine.Random.Range(0, 3);
            }
            
            // Range(0,4) <= 2 is true with probability 3/4. This applies only while the stored
            // index is at most 25 and the level did not wrap to 0.
            var shouldAddDynamicChallange = IsAuto && checkLevel == 0 && UnityEngine.Random.Range(0, 4) <= 2 && PlayerPrefs.GetInt("DynamicChallangeIndex") <= 25 && levelIndex != 0;
            if (shouldAddDynamicChallange)
                previousLevelIndex = GameManager.Instance.Levels[GameManager.Instance.Levels.Count - 1].LevelIndex;

            SaveManager.ActiveData.SetLevelIndex(previousLevelIndex);
        }

        public void CalculateScoreForSave()
        {
            SaveManager.ActiveData.SetScore(ScoreManager.Instance.Score);
        }

        void CalculateLevelNumberForSave()
        {
            // In auto mode the saved level number stays frozen.
            if (IsAuto) return;
            
            var levelNumber = LevelManager.Instance.LevelPair.TrueLevelNumber;
            
            SaveManager.ActiveData.SetLevelNumber(levelNumber);
        }

        /// <summary>
        /// Fades in and saves, then updates the material for LevelIndex + 1 so the next level is
        /// already styled behind the fade. After one second it loads.
        /// </summary>
        IEnumerator WaitForFadeAndLoadLevel()
        {
            Debug.Log("Levelin kendi bitiste loaded manager bunu tetikliyo");
            
            FadePanel.Instance.FadeIn();
            SaveManager.Save();

            remoteMaterialChanger.SetMaterialBasedOnLevel
                (LevelManager.Instance.Levels[LevelManager.Instance.LevelIndex].LevelIndex + 1);

            yield return new WaitForSeconds(1);

            // In auto mode this calls GameManager.LoadNextLevel again, which disables input and
            // restarts this routine, so the chain keeps repeating.
            if (!IsAuto)
            {
                LevelManager.Instance.LoadNextLevel();
            }
            else
            {
                LoadNextLevel();
            }
        }

        /// <summary>
        /// Reloads the "Game" scene after 0.3 seconds with no fade and no save.
        /// </summary>
        IEnumerator LoadNextLevelRoutine()
        {
            Debug.Log("Buda hatali tetkileniyo");
            yield return new WaitForSeconds(.3f);

            SceneManager.LoadSceneAsync("Game");
        }

        public void LoadNextLevel()
        {
            Debug.Log("Levelin kedi bitiste loaded manager bunu tetikliyo -> LoadNextLevel");
            InputManager.Instance.DisableInput();
            StartCoroutine(WaitForFadeAndLoadLevel());
        }

        public void LoadRestartLevel()
        {
            StartCoroutine(LoadNextLevelRoutine());
        }
    }
}
