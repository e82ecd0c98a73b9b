/*
 * Drives the player's numbered character. Awake caches its movement, cosmetic and animation parts
 * and wires their events, so number changes set move speed and cosmetic setup starts the animator.
 * Each level start re-runs Init, collectable triggers collect items and resize the funnel, and
 * collisions with rivals compare numbers to eat, call HitToEachOther, or lose. Eaten enemies count
 * toward the current regular level's target, and reaching it emits level finished.
 */
using System;
using System.ComponentModel.Design;
using _Game.Scripts.InGame;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Tournament;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace IOGame
{
    public class IOPlayer : NumberedCharacter
    {
        [SerializeField, Header("Status")] private bool isDead;
        [SerializeField] private bool isImmortal;
        
        private IOPlayerMovement _ioPlayerMovement;
        private IOPlayerCosmetic _ioPlayerCosmetic;
        private IOPlayerAnimation _ioPlayerAnimation;

        /// <summary>
        /// Counts enemies eaten so far; EatEnemy compares it with the current regular level's
        /// LevelEnemyCount.
        /// </summary>
        private int eatenEnemyCount;

        /// <summary>
        /// Assigned in Awake, so if several players wake, the last one to do so is the one
        /// returned.
        /// </summary>
        public static IOPlayer Instance { get; private set; }
        public Transform CollectableTarget => transform;
        
        //Speeds
        public override float MaxMoveSpeed
        {
            // Both speed bounds read the child movement component cached in Awake, so they are
            // only usable after Awake has run.
            get
            {
                return _ioPlayerMovement.MaxMoveSpeed;
            }
        }
        
        public override float MinMoveSpeed
        {
            get
            {
                return _ioPlayerMovement.MinMoveSpeed;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
            _ioPlayerMovement = GetComponentInChildren<IOPlayerMovement>();
            _ioPlayerCosmetic = GetComponent<IOPlayerCosmetic>();
            _ioPlayerAnimation = GetComponentInChildren<IOPlayerAnimation>();


            // The starting number sets the initial speed from the level number itself.
            OnLevelNumberInit += numLevel =>
            {
                _ioPlayerMovement.SetStartMoveSpeed(numLevel);
            };
            // Later numbers set the speed the same way the start number did.
            OnNumberLevelChanged += _ => _ioPlayerMovement.FireChangeMoveSpeed(MoveSpeed);
            // IOPlayerCosmetic raises this from its Start, which Unity runs after Awake, so the
            // handler is already attached; the movement component serves as both the velocity
            // source and the move-speed source.
            _ioPlayerCosmetic.OnPlayerCosmeticInit += (costumeBase, accessoryBase) =>
            {
                _ioPlayerAnimation.Initialize(costumeBase, accessoryBase, _ioPlayerMovement, _ioPlayerMovement);
            };
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // The Action cast gives the same parameterless delegate in OnEnable and OnDisable, so
            // the removal matches the listener added here.
            EventManager.AddListener(InGameEventType.OnLevelWillBeStarted.ToString(), (Action)OnLevelWillBeStarted);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();

            EventManager.RemoveListener(InGameEventType.OnLevelWillBeStarted.ToString(), (Action)OnLevelWillBeStarted);
        }
        
        private void OnLevelWillBeStarted()
        {
            Init();
        }

        private void OnTriggerEnter(Collider other)
        {
            // Only colliders tagged as collectables count; the lookup is keyed by the collider's
            // instance ID.
            if (!other.CompareTag(IOConstant.Collectable)) return;
            CollectableTriggerEnterCheck(other.GetInstanceID());
        }
        
        protected override void CollectableTriggerEnterCheck(int id)
        {
            // A collectable whose status is no longer Exist is ignored, so a second trigger on it
            // does nothing.
            if (IOGameManager.Instance.GetCollectableByID(id).GetCollectableStatus() != CollectableStatus.Exist)
                return;
            
            var collectable = IOGameManager.Instance.GetCollectableByID(id);
            collectable.Collect();
            
            // Strategic collectables swap the follow camera for the strategic camera.
            if (collectable.GetIsStrategic())
            {
                IOCameraChanger.Instance.DisablePlayerFollowCam();
                IOCameraChanger.Instance.PlayerStrategicCamera();
            }

            EventManager.Emit(InGameEventType.OnCollectPick.ToString());
            // The funnel radius is refreshed from the number controller's current multiplier after
            // each pickup.
            SetFunnelRadius(IONumberController.Instance.RadiusMultiplier);
        }

        protected override void EatEnemy(NumberedCharacter numberedCharacter)
        {
            numberedCharacter.OnGetRemove();
            eatenEnemyCount += 1;
            IOParticleManager.Instance.PlayPickEffect(numberedCharacter);
            UpAndDownForPick();

            // With no regular levels there is no enemy target. Otherwise, with LevelEnemyCount 4,
            // the fourth eat emits OnLevelFinished, and so does every later eat, because the test
            // uses >=.
            if (IOLevelManager.Instance.RegularLevelData.Count != 0)
            {
                var currentLevelData = IOLevelManager.Instance.RegularLevelData[IOGameManager.Instance.CurrentLevelIndex];
                if (eatenEnemyCount >= currentLevelData.LevelEnemyCount)
                {
                    EventManager.Emit(InGameEventType.OnLevelFinished.ToString());
                }
            }
        }

        protected override void NumberedCharacterCollisionEnterCheck(int id)
        {
            // Unknown IDs and the player's own character are skipped.
            var numberedCharacter = IOGameManager.Instance.GetCharacterByID(id);
            if (numberedCharacter == null || numberedCharacter.IsPlayer) return;

            // The rival's collider is switched off before the outcome is decided, so it raises no
            // further contacts. For example, player 5 against rival 3 eats it, 5 against 5 calls
            // HitToEachOther, and 5 against 8 loses.
            numberedCharacter.CollectibleEntityCollider.enabled = false;
            // Player bigger
            if (Number > numberedCharacter.Number)
            {
                EatEnemy(numberedCharacter);
            }
            // Equal amount
            else if (Number == numberedCharacter.Number)
            {
                HitToEachOther(numberedCharacter);
            }
            // Another one bigger
            else
            {
                // Without regular levels, meeting a bigger rival kills the player and stops that
                // rival; otherwise it shows the fail image and fails the level.
                if (IOLevelManager.Instance.RegularLevelData.Count == 0)
                {
                    isDead = true;
                    numberedCharacter.StopMoving();
                    OnDead();
                }
                else
                {
                    IOUIManager.Instance.FailImage.gameObject.SetActive(true);
                    EventManager.Emit(InGameEventType.OnLevelFailed.ToString());
                }
            }
        }
    }
}
