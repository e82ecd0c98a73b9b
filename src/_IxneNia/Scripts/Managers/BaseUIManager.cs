using System;
using _Game.Scripts.InGame.Bonus;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Interfaces;
using IxneNia.Scripts.UI;
using DG.Tweening;
using Firebase.Analytics;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
#if UNITY_IPHONE
using Firebase;
#endif

using TMPro;
using _IxneNia.Scripts.Managers;
using Cinemachine;
using UnityEngine.AI;

namespace _IxneNia.Scripts.Managers
{
    public abstract class BaseUIManager : MonoBehaviour, IInitializable
    {
        #region UI

        [SerializeField] private string prefixLevelText;
        [SerializeField] private TextMeshProUGUI levelNumberText;
        [SerializeField] protected TextMeshProUGUI gameScoreText;
        [SerializeField] protected TextMeshProUGUI levelScoreText;
        [SerializeField] protected GameObject InGameUI;
        [SerializeField] protected GameObject winPanel;
        [SerializeField] private GameObject gameOverPanel;
        [SerializeField] private GameObject tutorialObj;
        [SerializeField] private Fader fader;
        [SerializeField] private GameObject settings;
        [SerializeField] private Button nextLevelButton;
        [SerializeField] private Button restartButton;
        [SerializeField] protected Button settingsButton;
        [SerializeField] private Button hapticButton;
        [SerializeField] private SpinController spinController;

        private Fader _faderScript;
        public Fader Fader => _faderScript;
        public SpinController SpinController => spinController;
        public Button HapticButton => hapticButton;
#endregion

        #region Events

        public bool IsLevelEnd { get; protected set; }

        public event EventHandler OnNextButtonClicked; 
        public event EventHandler OnRestartButtonClicked; 
        public event EventHandler OnWinCase; 
        public event EventHandler OnFailCase; 
        public event EventHandler OnAnotherUI; 
        public event EventHandler OnHapticButtonClicked;
        public event EventHandler OnLevelStarted;

        #endregion

        #region Initialize

        public virtual void Initialize()
        {
            _faderScript = fader;
            restartButton.onClick.AddListener(RestartButtonAction);
            settingsButton.onClick.AddListener(OpenSettings);
            hapticButton.onClick.AddListener(SwitchHaptic);
        }

        #endregion

        #region In Game UI

        public virtual void ShowInGameUI()
        {
            InGameUI.SetActive(true);
        }

        public void HideInGameUI()
        {
            InGameUI.SetActive(false);
        }

        public virtual void ShowWinCase()
        {
            Debug.Log("Level " + SceneManager.GetActiveScene().buildIndex + " Completed");
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Level_" + (SceneManager.GetActiveScene().buildIndex).ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("level_complete_" + (SceneManager.GetActiveScene().buildIndex).ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("win_level_" + (SceneManager.GetActiveScene().buildIndex).ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("level_win_" + (SceneManager.GetActiveScene().buildIndex).ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, new Parameter(FirebaseAnalytics.ParameterLevel, (SceneManager.GetActiveScene().buildIndex)) );

            nextLevelButton.onClick.RemoveAllListeners();
            nextLevelButton.onClick.AddListener(NextLevelButtonAction);
            winPanel.SetActive(true);
            OnWinCase?.Invoke(this, EventArgs.Empty);
        }

        public void AdjustWinEvent(int levelIndex)
        {
            

            Debug.Log("Level " + levelIndex + " Completed");
            
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Level_" + (levelIndex).ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("level_complete_" + (levelIndex).ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("win_level_" + (levelIndex).ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("level_win_" + (levelIndex).ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, new Parameter(FirebaseAnalytics.ParameterLevel, (levelIndex)) );
        }




        public void ShowFailCase()
        {
            gameOverPanel.SetActive(true);

            var sceneIndex = SceneManager.GetActiveScene().buildIndex;

            Firebase.Analytics.FirebaseAnalytics.LogEvent("lose_level_" + sceneIndex.ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("level_lose_" + sceneIndex.ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("fail_level_" + sceneIndex.ToString());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("level_fail_" + sceneIndex.ToString());
            OnFailCase?.Invoke(this, EventArgs.Empty);
        }
        #endregion


        #region Buttons

        private void OpenSettings()
        {
            settings.SetActive(true);
            FireOnAnotherUI();
        }

        #endregion

        

        #region Properties

        private LevelManager LevelManager => LevelManager.Instance;
        private GameManager GameManager => GameManager.Instance;

        #endregion

        

        public GameObject GameOverPanel => gameOverPanel;

        #region Action

        public void NextLevelButtonAction()
        {
            if (SceneManager.GetSceneByName("Level " + LevelManager.LevelIndex).isLoaded)
            {
                Debug.Log("Level Already Created");
                return;
            }

            Firebase.Analytics.FirebaseAnalytics.LogEvent("continue_level_" + SceneManager.GetActiveScene().buildIndex.ToString());

            if ((LevelManager.LevelIndex) >= LevelLockManager.instance.levelStartNumber)
                PrefsManager.CurrentLevel = SceneManager.GetActiveScene().buildIndex + 1;
            else
                PrefsManager.CurrentLevel = 0;

            Fader.FadeOutAction += (s, e) =>
            {
                GameManager.RestartGame(false);
            };

            Fader.Fade();

            OnNextButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Public Methods

        public void SetTutorialStatus(bool status)
        {
            if (tutorialObj.activeInHierarchy != status) tutorialObj.SetActive(status);
        }

        public void SetLevelText(string text)
        {
            levelNumberText.text = prefixLevelText + text;
        }

        public virtual void SetGameScoreText(string score)
        {
            gameScoreText.text = score;
        }

        public virtual void SetLevelScoreText(string score)
        {
            levelScoreText.text = score;
        }
        #endregion

        private void SwitchHaptic()
        {
            PrefsManager.IsHaptick = !PrefsManager.IsHaptick;
            
            var vibrationDevice = PrefsManager.IsHaptick ? VibrationDevice.ON_IOS_7_OR_LOWER_ANDROID : VibrationDevice.OFF;
            HapticController.hapticsEnabled = PrefsManager.IsHaptick;
            HapticController.DefaultVibrationDevice = vibrationDevice;
            
            OnHapticButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The run has begun: the tutorial goes and the level's start is told.
        /// </summary>
        public virtual void LevelStarted()
        {
            SetTutorialStatus(false);
            FireOnLevelStarted();
        }


        #region Restart Level

        private void RestartButtonAction()
        {
            GameManager.RestartGame();

            OnRestartButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        private void FireOnAnotherUI()
        {
            OnAnotherUI?.Invoke(this, EventArgs.Empty);
        }
        #region Protected methods

        protected void FireOnLevelStarted()
        {
            OnLevelStarted?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
