/*
 * Sets up and drives a scene's top-level manager. Awake finds each helper manager component in the
 * scene, including ones on inactive objects, builds a save manager instance and then raises
 * OnAwake. Initialize uses the components Awake found, so it has to run after Awake; it starts
 * each helper in a fixed order and then raises OnInitializeEnd. Every frame, Update advances the
 * state machine by the frame's delta time. Subclasses set ActiveSaveData and reach the state
 * machine through its protected property.
 */
using System;
using _IxneNia.Scripts.Fsm;
using _IxneNia.Scripts.Interfaces;
using _IxneNia.Scripts.SaveSystem;
using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    public abstract class
        BaseGameManager<TLevelManager, TUIManager, TSaveData, TUpgradeManager, TCameraManager, TInputManager,
            TScoreManager, THapticManager, TPoolManager, TSaveManager> : MonoBehaviour, IInitializable
        where TLevelManager : MonoBehaviour, IInitializable
        where TUIManager : MonoBehaviour, IInitializable
        where TSaveData : class
        where TUpgradeManager : MonoBehaviour, IInitializable
        where TCameraManager : MonoBehaviour, IInitializable
        where TInputManager : MonoBehaviour, IInitializable
        where TScoreManager : MonoBehaviour, IInitializable
        where THapticManager : MonoBehaviour, IInitializable
        where TPoolManager : MonoBehaviour, IInitializable
        where TSaveManager : IGameSaveManager
    {
        /// <summary>
        /// The state machine is created with the object and is advanced only from Update below.
        /// </summary>
        protected StateMachine StateMachine { get; } = new StateMachine();

        public TLevelManager LevelManager { get; private set; }
        public TUIManager UIManager { get; private set; }
        public TUpgradeManager UpgradeManager { get; private set; }
        public TCameraManager CameraManager { get; private set; }
        public TInputManager InputManager { get; private set; }
        public TScoreManager ScoreManager { get; private set; }
        public THapticManager HapticManager { get; private set; }
        public TPoolManager PoolManager { get; private set; }
        public TSaveManager InGameSaveManager { get; private set; }
        public TSaveData ActiveSaveData { get; protected set; }

        /// <summary>
        /// Raised at the end of Awake, once every manager property except ActiveSaveData has been
        /// assigned.
        /// </summary>
        public event EventHandler OnAwake;
        public event EventHandler OnInitializeEnd;

        private bool _initialized;

        protected void FireOnInitializeEnd()
        {
            OnInitializeEnd?.Invoke(this, null);
        }

        protected void FireOnAwake()
        {
            OnAwake?.Invoke(this, null);
        }

        /// <summary>
        /// Finds the helper managers in the scene and makes the save manager, so Initialize can
        /// start them.
        /// </summary>
        protected virtual void Awake()
        {
            // Passing true makes the search include inactive objects, so a manager on a disabled
            // object is still found; if none exists, the property stays null.
            LevelManager = FindObjectOfType<TLevelManager>(true);
            UIManager = FindObjectOfType<TUIManager>(true);
            UpgradeManager = FindObjectOfType<TUpgradeManager>(true);
            CameraManager = FindObjectOfType<TCameraManager>(true);
            InputManager = FindObjectOfType<TInputManager>(true);
            ScoreManager = FindObjectOfType<TScoreManager>(true);
            HapticManager = FindObjectOfType<THapticManager>(true);
            PoolManager = FindObjectOfType<TPoolManager>(true);
            // TSaveManager has no new() constraint, so Activator builds it at run time through its
            // parameterless constructor, and a type without one throws here.
            InGameSaveManager = Activator.CreateInstance<TSaveManager>();
            FireOnAwake();
        }

        protected virtual void Update()
        {
            StateMachine.Update(Time.deltaTime);
        }

        public virtual void Initialize()
        {
            // Helpers start in this order, so each one's Initialize runs after those above it have
            // finished.
            LevelManager.Initialize();
            UIManager.Initialize();
            UpgradeManager.Initialize();
            CameraManager.Initialize();
            InputManager.Initialize();
            ScoreManager.Initialize();
            HapticManager.Initialize();
            PoolManager.Initialize();
            _initialized = true;

            // Subscribers are told only after all eight helpers have returned from Initialize.
            FireOnInitializeEnd();
        }
    }
}
