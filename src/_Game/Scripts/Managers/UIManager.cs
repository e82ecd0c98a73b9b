using System;
using System.Collections;
using _Game.Scripts.Data;
using _Game.Scripts.Enums;
using _IxneNia.Scripts.Managers;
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

        private void Awake()
        {
            Instance = this;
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
