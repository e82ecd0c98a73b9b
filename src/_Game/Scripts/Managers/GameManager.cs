/*
 * Acts as the game's central manager: it boots the framework managers, restores progress from the
 * save, and starts the first level. Initialize wires UI, level and score events, so a win writes
 * score, level number and level index into the save record and saves it. Initialize also loads
 * economy, zones and level state from an existing save, and Start relies on that to choose between
 * resuming and level 1. Advancing to the next level fades, saves and waits a second before
 * loading. A restart instead reloads the "Game" scene, and only static state such as the restart
 * flag carries across the reload.
 */
using System.Collections;
using System.Collections.Generic;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.Utils;
using _Game.Scripts.Zones;
using IxneNia.GenericSystems.EconomySystem;
using _IxneNia.GenericSystems.UpgradeSystem;
using _IxneNia.Scripts.Managers;
using IxneNia.Scripts;
using IxneNia.Scripts.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _Game.Scripts.Managers
{
    public class GameManager : BaseGameManager<LevelManager, UIManager, ActiveSaveData, UpgradeManager, CameraManager, InputManager, ScoreManager, HapticManager, PoolManager, LocalDiskSaveManager>
    {
        /// <summary>
        /// Set only after a saved record was found and restored. Start resumes from the save only
        /// when this is true.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Static so the value survives the scene reload that RestartGame triggers, when instance
        /// fields are rebuilt.
        /// </summary>
        private static bool _isLevelRestart;

        public static GameManager Instance { get; private set; }

        public Fader fader;
        public PixRateUs pixRateUs;

        [SerializeField] private bool usageLimitFeature;
        [SerializeField] private int currentLimitValue;
        
        [SerializeField] private AnimationCurve randomMultiplierCurve;
        [SerializeField] private int maxRandomLevel;
        [SerializeField] private LayerMask holeLayer;
        [SerializeField] private CollectableDatabase collectableDatabase;
        [SerializeField]
        private RemoteMaterialChanger remoteMaterialChanger;
        [SerializeField] private GameData gameData;

        public bool IsAuto { get; set; }

        /// <summary>
        /// Requires auto mode and a current level with neither challenge transforms nor active
        /// checkpoints. If either exists, UseAutoMinMax becomes true instead.
        /// </summary>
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
        public GameData GameData => gameData;
        public LocalDiskSaveManager SaveManager => InGameSaveManager;
        public AdManager AdManager { get; } = new AdManager();
        public LayerMask HoleLayer => holeLayer;
        public CollectableDatabase CollectableDatabase => collectableDatabase;
        public bool UsageLimitFeature => usageLimitFeature;
        public int CurrentLimitValue => currentLimitValue;

        /// <summary>
        /// True once six months have gone by since the first launch.
        /// </summary>
        public bool IsSixMonthLimitPassed
        {
            get
            {
                // The date is stored the first time this property is read, in round-trip "o"
                // format. Later reads compare against that stored moment.
                if (!PlayerPrefs.HasKey("FirstLaunchDate"))
                    PlayerPrefs.SetString("FirstLaunchDate", System.DateTime.UtcNow.ToString("o"));
                var firstLaunch = System.DateTime.Parse(PlayerPrefs.GetString("FirstLaunchDate"), null, System.Globalization.DateTimeStyles.RoundtripKind);
                // AddMonths clamps to the end of a shorter month, so a start on a month's 31st
                // ends on that later month's last day.
                return System.DateTime.UtcNow >= firstLaunch.AddMonths(6);
            }
        }
        public LevelPair LevelPair => LevelManager.LevelPair;
        public List<LevelMono> Levels => LevelManager.LevelList;
        public int GetCurrentLevelNumber => LevelPair.TrueLevelNumber;
        public int CurrentLevelIndex => LevelManager.CurrentLevelIndex;

        /// <summary>
        /// True after a restart reloaded the scene (kept across the reload), false after the next
        /// button did.
        /// </summary>
        public bool IsLevelRestart => _isLevelRestart;

        protected override void Awake()
        {
            // The singleton is assigned before base.Awake, so it exists by the time the framework
            // managers are set up.
            Instance = this;
            base.Awake();
            
            AudioManager = new AudioManager();
            AudioManager.Initialize();
            
            // Passing true lets an inactive, hidden settings panel be found. A null result makes
            // BindSettings skip all settings wiring.
            SettingsManager = FindObjectOfType<SettingsManager>(true);
        }

        /// <summary>
        /// Boots the managers, then plays on from the save: the level after the one last won, or the
        /// first level while none has been won (a save written before the first win keeps number 0).
        /// </summary>
        private void Start()
        {
            Initialize();

            // For example, a save holding level number 5 sets number 6 and loads the next level.
            // With no save, or number 0, it sets 1 and loads the first level.
            if (_isInitialized && LevelPair.TrueLevelNumber > 0)
            {
                SetLevelNumber(LevelPair.TrueLevelNumber + 1);
                LevelManager.LoadNextLevel();
            }
            else
            {
                SetLevelNumber(1);
                LevelManager.LoadLevel();
            }

            HapticManager.SetButtonStatusOnInitialize(SaveManager.ActiveData);
            // The level rule may turn haptics on; a switch the player turned off stays off.
            if (new PlayerPrefsData().HapticDisabled) HapticManager.DisableHaptics();
            // The upgrades load once the level, and with it the player they act on, is there.
            UpgradeManager.LoadAllUpgrades(SaveManager.ActiveData.allUpgradeSaveDataList);
        }

        public override void Initialize()
        {
            base.Initialize();
            BindSettings();
            // The win handler runs the save calculations before copying the random flag and queue
            // and calling Save, so the written file holds all of them together.
            UIManager.OnWinCase += (sender, args) =>
            {
                ExecuteWinCaseSaveActions();
                SaveManager.ActiveData.SetIsRandom(LevelManager.IsRandom);
                SaveManager.ActiveData.SetPreviousLevelList(LevelManager.previousLevelList);
                SaveManager.Save();
                PublisherEvents.LevelCompleted(GetCurrentLevelNumber);
            };
            UIManager.OnFailCase += (sender, args) =>
            {
                ExecuteFailCaseSaveActions();
                PublisherEvents.LevelFailed(GetCurrentLevelNumber);
            };
            UIManager.OnLevelStarted += (sender, args) => PublisherEvents.LevelStarted(GetCurrentLevelNumber);
            LevelManager.OnBeforeLevelLoad += (sender, args) =>
            {
                // The level score is reset and the score texts refreshed before each level load,
                // so a new level starts showing zero level score.
                ScoreManager.ResetLevelScore();
                ShowScore(this, System.EventArgs.Empty);
                UIManager.SetLevelText(GetCurrentLevelNumber.ToString());
            };
            ScoreManager.OnScoreIncreased += ShowScore;
            ScoreManager.OnScoreDecreased += ShowScore;


            if (SaveManager != null)
            {
                // Load saved level at first launch
                if (SaveManager.FindActiveSaveData() == false) return;
                
                // Economy and zones load from the save before the level fields are set. The economy
                // keeps its balances in PlayerPrefs, so adding them to the freshly loaded economy
                // restores them.
                var econMan = EconomyManager.Instance;
                econMan.LoadSaveData(SaveManager.ActiveData);
                econMan.AddPremiumCurrency(PlayerPrefs.GetInt(Constants.PrefKeys.MoneyKey));
                econMan.AddSoftCurrency(PlayerPrefs.GetInt(Constants.PrefKeys.SoftMoneyKey));
                
                var zoneManager = ZoneManager.Instance;
                zoneManager.LoadSaveData(SaveManager.ActiveData);
                
                
                SetLevelNumber(SaveManager.ActiveData.levelNumber);
                SetLevelIndex(SaveManager.ActiveData.levelIndex);
                // Adding the difference makes GameScore equal the saved score. For example, saved
                // 120 with current 20 adds 100. This also fires OnScoreIncreased, which was
                // subscribed above and updates the text.
                ScoreManager.IncreaseScore(SaveManager.ActiveData.score - ScoreManager.GameScore);
                LevelManager.Instance.SetIsRandom(SaveManager.ActiveData.isRandom);
                
                SetPreviousLevelIndexList(SaveManager.ActiveData.previousLevelIndexList);

                // The environment material is chosen from the restored level's own index. On later
                // level changes, WaitForFadeAndLoadLevel updates it.
                MaterialChanger.SetMaterialBasedOnLevel(GameManager.Instance.LevelPair.LevelIndex);
                
                _isInitialized = true;
            }

            
        }

        public void ExecuteWinCaseSaveActions()
        {
            // Score, then level number, then level index are written into the save record. Nothing
            // is written to disk until the caller saves.
            CalculateScoreForSave();
            CalculateLevelNumberForSave();
            CalculateLevelIndexForSave();
        }

        public void ExecuteFailCaseSaveActions()
        {
        }

        /// <summary>
        /// Picks the level to store for the next launch, which plays the level after it. By default
        /// it stores the current level's own LevelIndex, not the advanced loop index. In auto mode
        /// it may store the last level's LevelIndex instead.
        /// </summary>
        void CalculateLevelIndexForSave()
        {
            // previousLevelIndex is the current level's own LevelIndex, and levelIndex is its
            // position in the list. With 10 levels and position 9, levelIndex wraps to 0, which
            // skips both the auto adjustment and the dynamic challenge.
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
                // A missing key reads as 0. Random.Range(1, 3) on ints returns 1 or 2, so sum is 1
                // or 2 above the stored value.
                var currentIndex = PlayerPrefs.GetInt("DynamicChallangeIndex");
                var sum = currentIndex + UnityEngine.Random.Range(1, 3);
                // For example, 12 challenge transforms give 12/3-2 = 2. 3 give -1, clamped to 1,
                // and 20 give 4, clamped to 3.
                var averageChallangeAmount = Mathf.Clamp(nextLevel.ChallengeTransformList.Count / 3 - 2, 1, 3);

                if (challangeAmount < averageChallangeAmount)
                {
                    // For example, 0 challenges against an average of 2 gives leftDifference 2 and
                    // incrementAmount 1. The stored index then grows to the old value plus 2 or 3.
                    var leftDifference = averageChallangeAmount - challangeAmount;
                    var incrementAmount = leftDifference - 1;
                
                    PlayerPrefs.SetInt("DynamicChallangeIndex", sum + incrementAmount);
                }

                // if max checkpoint reached close the check
                if (previousLevel.ActiveCheckPointAmount + 1 < previousLevel.ChallengeTransformList.Count)
                    checkLevel = UnityEngine.Random.Range(0, 3);
            }
            
            // Random.Range(0, 4) <= 2 passes for 3 of its 4 outcomes. The stored challenge index
            // must also be 25 or less, and the loop must not have wrapped.
            var shouldAddDynamicChallange = IsAuto && checkLevel == 0 && UnityEngine.Random.Range(0, 4) <= 2 && PlayerPrefs.GetInt("DynamicChallangeIndex") <= 25 && levelIndex != 0;
            if (shouldAddDynamicChallange)
                previousLevelIndex = GameManager.Instance.Levels[GameManager.Instance.Levels.Count - 1].LevelIndex;

            SaveManager.ActiveData.SetLevelIndex(previousLevelIndex);
        }

        public void CalculateScoreForSave()
        {
            SaveManager.ActiveData.SetScore(ScoreManager.Instance.GameScore);
        }

        void CalculateLevelNumberForSave()
        {
            // In auto mode the saved level number is left as it was.
            if (IsAuto) return;
            
            var levelNumber = LevelManager.Instance.LevelPair.TrueLevelNumber;
            
            SaveManager.ActiveData.SetLevelNumber(levelNumber);
        }

        IEnumerator WaitForFadeAndLoadLevel()
        {
            Debug.Log("Levelin kendi bitiste loaded manager bunu tetikliyo");
            
            // The save is written as the fade starts. The material for the next index is set
            // before the one-second wait, so the swap is hidden by the fade.
            fader.Fade();
            SaveManager.Save();

            remoteMaterialChanger.SetMaterialBasedOnLevel
                (LevelManager.Instance.Levels[LevelManager.Instance.LevelIndex].LevelIndex + 1);

            yield return new WaitForSeconds(1);

            // In auto mode the level number stays frozen, as the saved one does.
            if (!IsAuto)
            {
                SetLevelNumber(LevelPair.TrueLevelNumber + 1);
                LevelManager.Instance.LoadNextLevel();
                // Input is re-enabled only here, after the next level has been requested. It was
                // disabled in LoadNextLevel.
                InputManager.Instance.DisableInput = false;
            }
            else
            {
                LevelManager.Instance.LoadNextLevel();
                InputManager.Instance.DisableInput = false;
            }
        }

        IEnumerator LoadNextLevelRoutine()
        {
            Debug.Log("Buda hatali tetkileniyo");
            yield return new WaitForSeconds(.3f);

            // Reloads the whole "Game" scene after 0.3 seconds. Awake and Start then run again,
            // and this path does not save first.
            SceneManager.LoadSceneAsync("Game");
        }

        public void LoadNextLevel()
        {
            Debug.Log("Levelin kedi bitiste loaded manager bunu tetikliyo -> LoadNextLevel");
            // Input stays off during the fade and wait, until WaitForFadeAndLoadLevel turns it
            // back on.
            InputManager.Instance.DisableInput = true;
            StartCoroutine(WaitForFadeAndLoadLevel());
        }

        public void LoadRestartLevel()
        {
            StartCoroutine(LoadNextLevelRoutine());
        }

        public void RestartGame(bool isRestart = true)
        {
            // The flag is stored before the reload so the new scene reads it through
            // IsLevelRestart. Passing false marks a reload made by the next button.
            _isLevelRestart = isRestart;
            LoadRestartLevel();
        }

        public void SetLevelNumber(int levelNumber) => LevelManager.LevelNumber = levelNumber;

        public void SetLevelIndex(int levelIndex)
        {
            // Both the level to play and the current index are set, so LevelPair and
            // CurrentLevelIndex agree before any level prefab has loaded.
            LevelManager.LevelToPlay = levelIndex;
            LevelManager.SetCurrentLevelIndex(levelIndex);
        }

        public void SetPreviousLevelIndexList(Queue<int> previousLevelIndexList)
        {
            if (previousLevelIndexList != null) LevelManager.SetPreviousLevelList(previousLevelIndexList);
        }

        private void ShowScore(object sender, System.EventArgs args)
        {
            UIManager.SetGameScoreText(ScoreManager.GameScore.ToString());
            UIManager.SetLevelScoreText(ScoreManager.LevelScore.Value.ToString());
        }

        public void PlayInterAd() => Publisher.AdNetwork.ShowInterstitial("level_complete");

        /// <summary>
        /// The settings panel's toggles are saved in PlayerPrefs and applied to audio and haptics.
        /// </summary>
        private void BindSettings()
        {
            // Without a settings panel, no toggles are bound and HandSaveManager.SendSave is never
            // assigned.
            if (SettingsManager == null) return;
            var prefsData = new PlayerPrefsData();
            SettingsManager.SetButtonStatusOnInitialize(prefsData, AudioManager, HapticManager);
            SettingsManager.OnSoundButtonClicked += (sender, args) =>
            {
                // Setting the property writes PlayerPrefs at once. Unmuting re-runs
                // AudioManager.Initialize rather than restoring a volume.
                prefsData.SoundDisabled = SettingsManager.SoundDisabled;
                if (SettingsManager.SoundDisabled) AudioManager.MuteMasterVolume();
                else AudioManager.Initialize();
            };
            SettingsManager.OnHapticButtonClicked += (sender, args) =>
            {
                prefsData.HapticDisabled = SettingsManager.HapticDisabled;
                if (SettingsManager.HapticDisabled) HapticManager.DisableHaptics();
                else HapticManager.EnableHaptics();
            };
            SettingsManager.OnExitButtonClicked += (sender, args) => SettingsManager.gameObject.SetActive(false);
            // Writes the current save to disk, then shares that save file through the native share
            // sheet.
            HandSaveManager.SendSave = () =>
            {
                SaveManager.Save();
                new NativeShare().AddFile(SaveManager.GetInGameSaveDataPath()).Share();
            };
        }
    }
}
