/*
 * Base behaviour for a character whose integer number drives its label, body scale and move speed.
 * Awake caches the number range from IONumberController, then Init sets the start number, sizes
 * the body and registers the character with IOGameManager. CollectNumber changes and clamps the
 * number, then routes through SetBodyByNumberLevel to refresh text, scale and speed and raise the
 * change events. Collectable triggers and collisions with colliders tagged Enemy hand off to
 * virtual hooks for subclasses. Die raises OnDie, clears the effects and deactivates the object.
 */
using System;
using _Game.Keys;
using _IxneNia.Scripts.Helpers;
using DG.Tweening;
using IxneNia.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace IOGame
{
    public abstract class NumberedCharacter : MonoBehaviour, IMarkerObject
    {
        [SerializeField] protected TextMeshPro numberText;
        [SerializeField] protected TextMeshPro nameText;
        [SerializeField] private Transform nameTextHolder;
        [SerializeField] private Transform nameTextLocalSelf;
        [SerializeField] protected float moveSpeed;
        [SerializeField] private ParticleSystem collectableParticleChild;
        [SerializeField] private ParticleSystem enemyEatParticleChild;
        [SerializeField] private ParticleSystem dieParticlePrefab;
        [SerializeField] private Color lessNumberFromPlayerColor;
        [SerializeField] private Color moreNumberFromPlayerColor;
        [SerializeField] private Collider collectibleEntityCollider;
        [SerializeField] private SphereCollider funnelCollider;
        [SerializeField] private float funnelRadius;
        [SerializeField] protected Slider attackDetectRadiusSlider;
        private Color _currentColor;
        public event Action<NumberedCharacter> OnDie;
        protected int numberLevel;
        public float MoveSpeed => moveSpeed;
        /// <summary>
        /// Both speed bounds come from remote config, falling back to the default keys' values, and
        /// subclasses may override them.
        /// </summary>
        public virtual float MaxMoveSpeed => PublisherExtension.GetRemoteFloat(RemoteKeys.IOMaxMoveSpeed, DefaultValueKeys.IOMaxMoveSpeed);
        public virtual float MinMoveSpeed => PublisherExtension.GetRemoteFloat(RemoteKeys.IOMinMoveSpeed, DefaultValueKeys.IOMinMoveSpeed);
        public int NumberLevel
        {
            get => numberLevel;
            // Writing through the setter also refreshes the number label; writing numberLevel
            // directly does not.
            set
            {
                numberLevel = value;
                SetNumberLevelText();
            }
        }

        public void ChangeNameColorByPlayerLevelNumber(int playerLevelNumber)
        {
            // The name shows moreNumberFromPlayerColor when this number is above the player's,
            // yellow when they are equal, and lessNumberFromPlayerColor when it is below: with the
            // player at 5, a character at 8 gets the first colour.
            var color = playerLevelNumber < NumberLevel ? moreNumberFromPlayerColor : playerLevelNumber == NumberLevel ? Color.yellow : lessNumberFromPlayerColor;
            SetCurrentNameColor(color);
        }
        private void SetCurrentNameColor(Color colorToSet)
        {
            // Skips redundant writes; _currentColor starts as transparent black, so the first call
            // with any other colour applies.
            if(_currentColor == colorToSet) return;
            nameText.color = colorToSet;
            _currentColor = colorToSet;
        }

        public int InstanceID { get; set; }
        public string NameText => nameText.text;
        public int Number => numberLevel;
        public int NumberColor => numberLevel;
        public bool IsPlayer => this is IOPlayer;
        public Collider CollectibleEntityCollider => collectibleEntityCollider;
        public bool IsDying => isDying;
        protected bool isDying;
        protected bool isInCollectArea;
        protected Vector2 projectedDir;
        protected virtual int StartNumberLevel => minNumLevel;
        public event Action<int> OnLevelNumberInit;
        public event Action<int> OnNumberLevelChanged;
        public event UnityAction<float> OnCurrentScaleChanged;
        protected int minNumLevel;
        protected int maxNumLevel;
        protected float minScale;
        protected float maxScale;
        protected Transform _mTransform;
        protected float halfBodyScale;
        void FireOnDie()
        {
            OnDie?.Invoke(this);
        }
    
        void FireOnNumberLevelChanged()
        {
            OnNumberLevelChanged?.Invoke(InstanceID);
        }

        /// <summary>
        /// The number's range and the transform are known before the first OnEnable sizes the body.
        /// </summary>
        protected virtual void Awake()
        {
            _mTransform = transform;
            // IONumberController.Instance must already exist when Awake runs.
            minNumLevel = IONumberController.Instance.MinNumLevel;
            maxNumLevel = IONumberController.Instance.MaxNumLevel;
        }

        /// <summary>
        /// Starts the character at its start number and registers it with the game manager.
        /// </summary>
        public virtual void Init()
        {
            // The Unity instance ID is the value OnNumberLevelChanged carries and the ID that
            // collisions pass to NumberedCharacterCollisionEnterCheck.
            InstanceID = GetInstanceID();
            numberLevel = StartNumberLevel;
            OnLevelNumberInit?.Invoke(numberLevel);
            SetBodyByNumberLevel();
            IOGameManager.Instance.AddCharacter(this);
        }

        /// <summary>
        /// An Add item adds its count to the number, a Multiply item multiplies the number by it.
        /// </summary>
        public void CollectNumber(IOCollectable collectable)
        {
            // A Multiply adds number × (count − 1), giving number × count in total. At 6, an Add
            // of 3 gives 9 and a Multiply of 3 gives 6 + 12 = 18, and both are then clamped to the
            // range.
            IncreaseNumberLevel(collectable.CollectableType == IOCollectableType.Add
                ? collectable.CollectableCount
                : numberLevel * (collectable.CollectableCount - 1));
            collectedCollectableCount++;
            SetBodyByNumberLevel();
        }

        /// <summary>
        /// The label, body scale and move speed follow the number; OnNumberLevelChanged tells the
        /// rank board.
        /// </summary>
        private void SetBodyByNumberLevel()
        {
            // The self-assignment runs the property setter, so the label text matches the number.
            NumberLevel = numberLevel;
            _mTransform.localScale = SetBodyScaleByLevelNumber(numberLevel);
            moveSpeed = SetMoveSpeedByLevelNumber(numberLevel);
            // The scale is uniform, so its x component stands for the whole size.
            OnCurrentScaleChanged?.Invoke(_mTransform.localScale.x);
            FireOnNumberLevelChanged();
        }

        protected void SetFunnelRadius(float radiusMultiplier)
        {
            // The radius scales from the serialized base: a base of 2 with a multiplier of 1.5
            // gives 3.
            funnelCollider.radius = funnelRadius * radiusMultiplier;
        }

        protected void UpAndDownForPick()
        {
            // Grows to 1.2 times the current scale over 0.1 seconds, and the yoyo's second loop
            // brings it back, making a 0.2 second pop.
            _mTransform.DOScale(_mTransform.localScale * 1.2f, 0.1f).SetLoops(2, LoopType.Yoyo);
        }

        /// <summary>
        /// Equal numbers bounce apart; the rival's body collides again once they are apart.
        /// </summary>
        protected void HitToEachOther(NumberedCharacter other)
        {
            var away = _mTransform.position - other.transform.position;
            // The push is flattened to the ground plane and set to 1.5 units, so the two
            // characters move 1.5 units in opposite directions over 0.2 seconds. If both stand at
            // the same spot, the vector is zero and neither moves.
            away = new Vector3(away.x, 0, away.z).normalized * 1.5f;
            _mTransform.DOMove(_mTransform.position + away, 0.2f);
            // The other character's collider is enabled only after its own tween completes.
            other.transform.DOMove(other.transform.position - away, 0.2f)
                .OnComplete(() => other.CollectibleEntityCollider.enabled = true);
        }

        public void StopMoving()
        {
            // Disabling the component stops Update and runs OnDisable, which resets the name
            // rotation.
            enabled = false;
        }

        public void OnGetRemove()
        {
            Die();
        }

        public void OnDead()
        {
            Die();
        }

        protected virtual void Die()
        {
            // Listeners hear of the death while the object is still active.
            FireOnDie();
            enemyEatParticleChild.Stop();
            enemyEatParticleChild.Clear();
            collectableParticleChild.Stop();
            collectableParticleChild.Clear();
            // Restores the number-based scale, undoing any pick pop before the object is hidden.
            _mTransform.localScale = SetBodyScaleByLevelNumber(numberLevel);
            IOParticleManager.Instance.AddParticleToPoolPass(dieParticlePrefab, transform.position);
            gameObject.SetActive(false);
        }
    
        protected Vector3 SetBodyScaleByLevelNumber(int numLevel)
        {
            // The curve is sampled at number ÷ maximum and applied to all three axes: with a
            // maximum of 100, a number of 25 reads the curve at 0.25. maxNumLevel must not be
            // zero.
            return IONumberController.Instance.LevelItemScaleByLevelNumberCurve.Evaluate((float) numLevel / maxNumLevel) * Vector3.one;
        }

        protected float SetMoveSpeedByLevelNumber(int numLevel)
        {
            // Speed runs from the maximum at number 0 down to the minimum at the maximum number,
            // so bigger characters move slower. At 50 of 100 it is the midpoint, and Lerp clamps
            // anything beyond the range.
            return Mathf.Lerp(MaxMoveSpeed, MinMoveSpeed, (float) numLevel / maxNumLevel);
        }

        protected virtual void OnEnable()
        {
            // Re-sizes on every activation; on a first activation before Init, numberLevel is
            // still 0, so the curve is read at 0.
            _mTransform.localScale = SetBodyScaleByLevelNumber(numberLevel);
        }
    
        public void SetName(string playerName)
        {
            nameText.text = playerName;
        }

        protected virtual void Update()
        {
            nameTextHolder.rotation = _mTransform.rotation;
        }

        private void SetNumberTextRotation()
        {
            numberText.transform.position = Camera.main.transform.position - new Vector3(0, 0, 3f);
        }

        private void SetNameTextRotationAndScale()
        {
            nameTextHolder.LookAt(Camera.main.transform,Vector3.up);
            nameTextLocalSelf.localScale = _mTransform.localScale;
        }
    
        protected virtual void OnDisable()
        {
            // Clears the copied rotation so the holder is level when the object comes back.
            nameTextHolder.localRotation = Quaternion.identity;
        }
    
        protected IOCollectable _collectableToCollect;
        protected int collectedCollectableCount;
        //Used Variables for Enemy
        protected bool clashedHighLevelCharacter = false;
        public event Action<int> OnClashedHighLevelCharacter;
        int highLevelCharacterNumber;
    
        protected bool clashedLowLevelCharacter = false;
        public event Action<int> OnClashedLowLevelCharacter;
        int lowLevelCharacterNumber;
        protected virtual void CollectableTriggerEnterCheck(int id)
        {
            var collectable = IOGameManager.Instance.GetCollectableByID(id);
            // Only collectables whose status is Exist are handed on.
            if (collectable.GetCollectableStatus() != CollectableStatus.Exist) return;
            SetCollectableCollectBehaviour(collectable);
        }

        protected virtual void SetCollectableCollectBehaviour(IOCollectable collectable)
        {
            // The base passes no second argument; subclasses override this to supply one.
            collectable.CollectBehaviour(this, null);
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.tag.Equals("Enemy"))
            {
                // The enemy's character component may sit on a parent of the hit collider, so it
                // is found through the parent chain.
                NumberedCharacterCollisionEnterCheck(collision.collider.GetComponentInParent<NumberedCharacter>().InstanceID);
            }
        }
    
        /// <summary>
        /// Empty in the base; subclasses decide what a touch between characters does.
        /// </summary>
        protected virtual void NumberedCharacterCollisionEnterCheck(int id)
        {
        }
        protected virtual void EatEnemy(NumberedCharacter numberedCharacter)
        {
        }
        
        protected void IncreaseNumberLevel(int count)
        {
            // With a range of 1..100, a number of 95 plus 10 stays at 100.
            numberLevel = Mathf.Clamp(numberLevel+count, minNumLevel, maxNumLevel);           // Clamp between max and min level
        }

        void DecreaseNumberLevel(int count) // This is called from the character that just got hit
        {
            // We don't want features to change the level while still in game
            if(!IOGameManager.Instance.gameIsFinished) return;
            numberLevel = Mathf.Clamp(numberLevel - count, minNumLevel, maxNumLevel);
            if (numberLevel <= 0)
            {
                Die();
            }
        }
    
        void SetNumberLevelText()
        {
            numberText.text = numberLevel.ToString();
        }
    }
}
