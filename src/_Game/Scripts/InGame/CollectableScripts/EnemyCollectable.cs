/*
 * An enemy that slides along local -z each frame and carries a number loaded from a
 * CollectableStack config in the game's database. That number sets its scale, animation speed and
 * colour, and its label shows it after a short wait. A trigger with a "Collectable" object trades
 * values: each side loses the smaller of the two values, and the enemy dies once it reaches 0.
 * Walls and level win or lose events also kill it, and a hole makes it fall under physics. In the
 * editor, OnValidate writes its config back into the shared database.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DamageNumbersPro;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.Managers;
using _Game.Scripts.Pools;
using _IxneNia.Scripts.Helpers;
using _Game.Scripts.InGame.PlayerScripts;

namespace _Game.Scripts.InGame.CollectableScripts
{
    public partial class EnemyCollectable : MonoBehaviour,IMarkerObject
    {
        /// <summary>
        /// The enemy's current strength. Awake replaces the serialized number with the config's
        /// Value, and pickups wear it down.
        /// </summary>
        [SerializeField] private long value;
        /// <summary>
        /// Subtracted from local z once per frame, so movement per second follows the frame rate.
        /// </summary>
        [SerializeField] private float speed;
        [SerializeField] private float checkDistance;
        [SerializeField] private float destroyDistance;
        /// <summary>
        /// Its ID is the database key; loading replaces this with the database's config for that
        /// ID.
        /// </summary>
        [SerializeField] private CollectableStack collectable;
        [SerializeField] private TextMeshProUGUI countText;
        [SerializeField] private Renderer baseRenderer;
        [SerializeField] private Renderer armRenderer;
        [SerializeField] private GameObject deathParticle;
        [SerializeField] private Animator mainAnimator;
        [SerializeField] private Rigidbody rb;
        [SerializeField] private LayerMask holeLayer;
        [SerializeField] private DamageNumber damageNumber;
        [SerializeField] private Transform damageNumberRoot;
        [SerializeField] private AnimationCurve scaleCurve;
        /// <summary>
        /// Looked up at the value times _randomMultiplier, not at the value itself.
        /// </summary>
        [SerializeField] private AnimationCurve animSpeedCurve;
        /// <summary>
        /// Used when the enemy's value is above the player's stack count; collectableGradientData
        /// covers the other cases.
        /// </summary>
        [SerializeField] private GradientData obstacleGradientData;
        [SerializeField] private GradientData collectableGradientData;

        private float _randomMultiplier;
        
        // Singleton 
        private Level CurrentLevel => Level.Instance;
        private Player Player => Player.Instance;
        private GameManager GameManager => GameManager.Instance;
        private LevelManager LevelManager => LevelManager.Instance;
       
        

        // Getter Setter 
        public TextMeshProUGUI CountText => countText;
        /// <summary>
        /// Chooses between the two gradients by IsLessThanPlayer, which only CheckPlayerScore sets.
        /// </summary>
        public GradientData CurrentGradientData => GetGradientData();
        public bool IsLessThanPlayer { get; set; }
        /// <summary>
        /// Halts Run; death and falling both set it and nothing here clears it.
        /// </summary>
        public bool IsMoveStopped { get; set; }
        public bool IsPlayerFront { get; set; }
        public int InstanceID { get; set; }
        private bool _playerNearby;
        private float _oldSpeed;
        /// <summary>
        /// Makes Fall happen only once and stops CheckFall after a fall.
        /// </summary>
        private bool _isFall;
        public bool EnableDoubleCollect => true;
        public bool EnableDoubleDamageNumber => true;

        void Awake()
        {
            // Loads the config here so scale, colour and value are set before Start writes the
            // label.
            UpdateLocalCollectable();
        }

        private void OnEnable()
        {
            // The subscriptions last only while the object is enabled; OnDisable removes them,
            // which also runs when Destroy takes the object away.
            CurrentLevel.OnWin+=OnWin;
            CurrentLevel.OnLose+=OnLose;
            CurrentLevel.OnLoseReverse+=OnLoseReverse;
        }

        private void OnDisable()
        {
            CurrentLevel.OnWin-=OnWin;
            CurrentLevel.OnLoseReverse-=OnLoseReverse;
            CurrentLevel.OnLose-=OnLose;
        }

        IEnumerator Start()
        {
            // The label is written 0.2 s after Start, not at once.
            yield return new WaitForSeconds(.2f);
            UpdateText();
        }

        private void Update()
        {
            Run();
        }

        private void Run()
        {
            if(IsMoveStopped) return;
            Vector3 position = transform.localPosition;
            position -= new Vector3(0, 0, speed);
            transform.localPosition = position;
        }

        [ContextMenu("UpdateCollectable")]
        private void UpdateOnCollect()
        {
            UpdateLocalCollectable();
            for (int i = 0; i < GameManager.CollectableDatabase.CollectableConfigs.Count; i++)
                if (GameManager.CollectableDatabase.CollectableConfigs[i].ID == collectable.ID)
                    GameManager.CollectableDatabase.CollectableConfigs[i] = collectable;
        }

        [ContextMenu("UpdateLocalCollectable")]
        private void UpdateLocalCollectable()
        {
            // With an empty or null ID nothing is loaded, and value keeps its serialized number.
            if (!string.IsNullOrEmpty(collectable.ID))
            {
                collectable = GameManager.CollectableDatabase.GetCollectable(collectable.ID);
                UpdateScale(collectable.Value);
                UpdateColor(collectable.Value);
                value = collectable.Value;
                InstanceID = GetInstanceID();
            }
        }

        private void UpdateScale(float score)
        {
            float scale = scaleCurve.Evaluate(score);
            transform.localScale = Vector3.one * scale;
            mainAnimator.speed = animSpeedCurve.Evaluate(score*_randomMultiplier);
        }
        
        /// <summary>
        /// A value above Player.StackCount takes the obstacle gradient; an equal or lower value
        /// takes the collectable one. With the default duration of 0, the colour is applied at
        /// once.
        /// </summary>
        private void UpdateColor(float score,float duration=0,float delay=0)
        {
            if (score > Player.StackCount)
            {
                // Renderer.material gives each renderer its own material instance, so the colour
                // change affects only this enemy.
                baseRenderer.material.DOVector(obstacleGradientData.GetColors(score), $"_AdditionalColorVector", duration).SetDelay(delay);
                armRenderer.material.DOVector(obstacleGradientData.GetColors(score), $"_AdditionalColorVector", duration).SetDelay(delay);
            }
            else
            {
                baseRenderer.material.DOVector(collectableGradientData.GetColors(score), $"_AdditionalColorVector", duration).SetDelay(delay);
                armRenderer.material.DOVector(collectableGradientData.GetColors(score), $"_AdditionalColorVector", duration).SetDelay(delay);
            }
        }

        private void UpdateText() => CountText.SetText($"{value}");

        private void CheckPlayerScore()
        {
            // Strictly greater: an enemy whose value equals the stack count does not count as
            // less.
            IsLessThanPlayer = Player.StackCount > value;
        }

        void OnWin()
        {
            DestroyDelayed();
        }
        
        void OnLose()
        {
            DestroyDelayed();
        }

        void OnLoseReverse()
        {
            DestroyDelayed();
        }

        /// <summary>
        /// Maps the size from BulkToPop to a haptic and a pooled particle index: 2 to index 2, 3 to
        /// 3, 5 to 0, 10 to 1, and anything else to 3. An enemy with value 4 gets size 5, particle
        /// 0 and a light impact; one above 10 gets size 0, which falls to the default.
        /// </summary>
        private void PlayDeathFx()
        {
            switch (BulkToPop())
            {
                case 2:
                    MMVibrationManager.Haptic(HapticTypes.Failure);
                    var deathParticle1 =Pool.Instance.GetParticle(2);
                    deathParticle1.gameObject.SetActive(true);
                    deathParticle1.transform.position = transform.position;
                    deathParticle1.Play();
                    break;
                case 3:
                    MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
                    var deathParticle2 =Pool.Instance.GetParticle(3);
                    deathParticle2.gameObject.SetActive(true);
                    deathParticle2.transform.position = transform.position;
                    deathParticle2.Play();
                    break;
                case 5:
                    MMVibrationManager.Haptic(HapticTypes.LightImpact);
                    var deathParticle3 =Pool.Instance.GetParticle(0);
                    deathParticle3.gameObject.SetActive(true);
                    deathParticle3.transform.position = transform.position;
                    deathParticle3.Play();
                    break;
                case 10:
                    MMVibrationManager.Haptic(HapticTypes.MediumImpact);
                    var deathParticle4 =Pool.Instance.GetParticle(1);
                    deathParticle4.gameObject.SetActive(true);
                    deathParticle4.transform.position = transform.position;
                    deathParticle4.Play();
                    break;
                default:
                    MMVibrationManager.Haptic(HapticTypes.SoftImpact);
                    var deathParticle5 =Pool.Instance.GetParticle(3);
                    deathParticle5.gameObject.SetActive(true);
                    deathParticle5.transform.position = transform.position;
                    deathParticle5.Play();
                    break;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // The three tag checks are separate ifs, and each one is tested in turn.
            if (other.CompareTag("Collectable"))
            {
                var collectableController = other.GetComponent<CollectableStack>();
                // The values are traded before the pickup hears of the hit, so
                // HitToEnemyCollectable sees both values already reduced.
                OnCollectableHit(collectableController);
                collectableController.HitToEnemyCollectable(this);
                Hit();
            }
            if (other.CompareTag("Wall"))
            {
                DestroyDelayed();
            }
            if (other.CompareTag("Hole"))
            {
                Fall();
            }
        }

        private void OnCollectableHit(CollectableStack collectableStack)
        {
            // Example: a pickup of 8 against an enemy of 5 leaves the pickup at 3 and the enemy at
            // 0. A pickup of 4 against 5 drops the pickup to 0 and leaves the enemy at 1.
            var pickupValue = collectableStack.Value;
            if(pickupValue>value)
                collectableStack.Value -= value;
            else
                collectableStack.Value =0;

            // The pickup always loses the smaller of the two values, so a value that starts at 0
            // or more never drops below 0; equal values such as 5 and 5 leave both at 0.
            value -= pickupValue - collectableStack.Value;
        }

        /// <summary>
        /// After a trade the label follows the value; an enemy with nothing left dies.
        /// </summary>
        private void Hit()
        {
            UpdateText();
            if (value <= 0) DestroyDelayed();
        }

        /// <summary>
        /// The enemy stops, stops meeting anything, plays its death and is gone shortly after.
        /// </summary>
        private void DestroyDelayed()
        {
            IsMoveStopped = true;
            // With the collider off, no further triggers reach it during the 0.5 s before
            // destruction.
            GetComponent<Collider>().enabled = false;
            PlayDeathFx();
            Destroy(gameObject, 0.5f);
        }

        /// <summary>
        /// The effect size for the enemy's value: the first of 2, 3, 5 and 10 it fits, else 0.
        /// </summary>
        private int BulkToPop() => new[] { 2, 3, 5, 10 }.FirstOrDefault(size => System.Math.Abs(value) <= size);

        private GradientData GetGradientData() => IsLessThanPlayer ? collectableGradientData : obstacleGradientData;

        private void Fall()
        {
            if(_isFall) return;
            IsMoveStopped = true;
            _isFall = true;
            // The small drop and freed constraints hand the enemy over to the rigidbody's physics.
            transform.localPosition -= new Vector3(0,0.1f,0);
            rb.constraints = RigidbodyConstraints.None;
        }

        private void CheckFall()
        {
            if(_isFall) return;
            // Casts 10 units down from 5 units above the local position, against holeLayer only.
            var ray = new Ray(transform.localPosition + new Vector3(0f, 5f,0f), Vector3.down);
            Debug.DrawRay(ray.origin,ray.direction,Color.red);
            var isHoleBelow = Physics.Raycast(ray,out var holeHit, 10, holeLayer);
            if (isHoleBelow)
            {
                // Exact float equality on local x: the enemy falls only when the hole sits exactly
                // in line with it.
                if(holeHit.transform.localPosition.x == transform.localPosition.x)
                    Fall();
            }
        }

        /// <summary>
        /// Runs in the editor whenever a field changes, so editing an enemy also rewrites the
        /// matching database entry.
        /// </summary>
        private void OnValidate()
        {
            UpdateOnCollect();
        }
    }
}
