using System;
using System.Collections;
using _Game.Scripts.Data;
using _Game.Scripts.Enums;
using _IxneNia.Scripts.Managers;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// The game's UI manager: the framework's HUD, end screens and buttons.
    /// </summary>
    public class UIManager : BaseUIManager
    {
        public static UIManager Instance { get; private set; }

        /// <summary>
        /// The game's resources, where the UI finds its currency icons.
        /// </summary>
        public ResourceContainer resourceContainer;

        /// <summary>
        /// Asks the UI to move to an end screen.
        /// </summary>
        public Action<ScreenType> OnSwitchScreen;

        public bool IsRevived { get; set; }

        private void Awake()
        {
            Instance = this;
            OnSwitchScreen += SwitchScreen;
        }

        /// <summary>
        /// A won run ends on the bonus wheel; the wheel then moves to the win case.
        /// </summary>
        public void LoadWin()
        {
            SpinController.CurrentMultiplier = LevelManager.Instance.CurrentLevel.SpinMultiplier;
            SpinController.gameObject.SetActive(true);
            SpinController.Build();
        }

        /// <summary>
        /// The Win screen is the win case; at Finish the wheel closes, on the win case if it was
        /// skipped.
        /// </summary>
        private void SwitchScreen(ScreenType screen)
        {
            if (screen == ScreenType.Finish) SpinController.gameObject.SetActive(false);
            if (!winPanel.activeSelf) ShowWinCase();
        }

        /// <summary>
        /// The level score's punch as the bonus is counted.
        /// </summary>
        public void ExecuteCollectX70Anim()
        {
            levelScoreText.transform.DOPunchScale(Vector3.one * 0.7f, 0.5f);
        }

        /// <summary>
        /// A routine that waits the given seconds, then runs the action; the caller starts it.
        /// </summary>
        public IEnumerator Delay(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action?.Invoke();
        }
    }
}
