/*
 * A collectable number stack on the track: it holds a value shown as text and mirrored in its
 * material's "_TransitionAmount", and the player can collect it, knock it off, drop it into holes
 * or destroy it. Start waits one frame, then DelayedStart randomises TotalValue from collectPoint,
 * pushes the first score to the Player or to its own text and material, and enables CanInteract.
 * OnTriggerEnter sends contacts with the player or with other stacks to handlers that pick between
 * adding, knocking off and killing. OnWallHit sets CanHitPlayer and CanFall, and CanFall starts
 * FixedUpdate's CheckFall. CheckFall either sinks the stack or steers it over a hole and kills it.
 * Every value setter except the raw TotalValue and lower-case value properties refreshes the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.EnvironmentScripts;
using _Game.Scripts.InGame.Features;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Managers;
using _Game.Scripts.Utils;
using _IxneNia.Scripts.Helpers;
using _IxneNia.Scripts.Managers;
using MoreMountains.NiceVibrations;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Game.Scripts.InGame.CollectableScripts
{
    public enum CollectableStates
    {
        OnTrack,
        InPool
    }

    /// <summary>
    /// Clicking a child in the scene view selects this root object.
    /// </summary>
    [SelectionBase]
    public class CollectableStack : MonoBehaviour, IMarkerObject
    {
        [SerializeField] private long collectPoint;
        [SerializeField] private LayerMask holeLayer;
        [SerializeField] private Rigidbody rb;
        [SerializeField] private Collider triggerCollider;
        [SerializeField] private GameObject hitParticle;
        [SerializeField] private GameObject modelRoot;
        [SerializeField] private CostumeBase currentCostumeBase;
        [SerializeField] private Transform rotateRoot;
        [SerializeField] private Transform positionRoot;
        [SerializeField] private Transform externalRoot;
        [SerializeField] private Transform boingRoot;
        [SerializeField] private AnimationCurve yCurve;
        [SerializeField] private float boingTime;
        [SerializeField] private float boingDelay;
        [SerializeField] private AnimationCurve scaleCurve;
        [SerializeField] private GradientData defaultGradientData;
        [SerializeField] private GradientData defaultNegativeGradientData;
        [SerializeField] private GradientData collectableGradientData;
        [SerializeField] private GradientData collectableNegativeGradientData;
        [SerializeField] private bool ignoreRandomMultiplier;
        [SerializeField] private AnimationCurve randomLevelMultiplierCurve;
        [SerializeField] private bool isPlayer;
        [SerializeField] private bool useOverrideMaxValue;
        [SerializeField] private long overrideMaxValue;
        [SerializeField] private bool ignoreBoing;
        [SerializeField] private string id;
        [SerializeField] private float positionUpOffset;
        public int level;
        private bool _isBoing;
        /// <summary>
        /// Each access searches the scene, so methods that read Player several times run several
        /// searches.
        /// </summary>
        public Player Player => FindObjectOfType<Player>();
        private LevelManager LevelManager => LevelManager.Instance;
        private HapticManager HapticManager => HapticManager.Instance;
        private AudioManager AudioManager => AudioManager.Instance;
        private GameManager GameManager => GameManager.Instance;
        protected Level CurrentLevel => FindObjectOfType<Level>();
        public Animator MainAnimator => modelRoot.GetComponentInChildren<Animator>();
        public Collider TriggerCollider => triggerCollider;
        public float BoingDelay => boingDelay;
        public GradientData ColorGradientData => defaultGradientData;
        public long CollectPoint => collectPoint;
        /// <summary>
        /// This is the denominator for the material's transition amount, either the stored override
        /// or the level's max score cast to long.
        /// </summary>
        public long MaxValue => useOverrideMaxValue ? overrideMaxValue : (long)CurrentLevel.GetMaxScoreValue();
        public TextMeshProUGUI ValueText => currentCostumeBase.TextField;
        public Transform TextTopRoot => currentCostumeBase.TextUpRoot;
        public Transform TextForwardRoot => currentCostumeBase.TextForwardRoot;
        public Transform TextRoot => currentCostumeBase.TextBaseRoot;
        public List<Renderer> RendererList => currentCostumeBase.RendererList;
        public CostumeBase CurrentCostumeBase => currentCostumeBase;
        public Transform PositionRoot => positionRoot;
        public Transform ExternalRoot => externalRoot;
        public CollectableHolderPoint CollectableHolderPoint { get; set; }
        public long TotalValue { get; set; }
        /// <summary>
        /// Writing Value refreshes the text through SetTotalValue, while writing TotalValue or
        /// value directly does not.
        /// </summary>
        public long Value { get => TotalValue; set => SetTotalValue(value); }
        public long Count => TotalValue;
        public long value { get => TotalValue; set => TotalValue = value; }
        public int Level => level;
        public string ID => id;
        public bool IsBase => isPlayer;
        public float PositionUpOffset => positionUpOffset;
        public CollectableStates CollectableStates { get; set; }
        /// <summary>
        /// The value -999 marks that no delayed boing is pending, and DelayBoingRoutine restores it
        /// after it plays.
        /// </summary>
        public float CurrentBoingDelay { get; set; } = -999;
        private float BoingTimer { get; set; } = -999;
        public bool IsCollected { get; private set; }
        public bool CanInteract { get; set; }
        public bool CanHitPlayer { get; private set; }
        private bool CanOrganize { get; set; } = true;
        public bool DoNotChangeOnSpawn { get; set; }
        public float BoingScaleMultiplier { get; set; } = 0.25f;
        public float BoingDuration { get; set; } = 0.35f;
        public bool UseOverrideMaxValue => useOverrideMaxValue;
        public long OverrideMaxValue => overrideMaxValue;
        public bool CanFall { get; set; }
        private float _randomMultiplier;
        private Vector3 _explodeTargetPos;
        private float _explosionTimer;
        private Vector3 _explodeStartPos;
        private float _holderDistanceByScaleAddValue;
        public int InstanceID { get; set; }
        public bool IgnoreRandomMultiplier => ignoreRandomMultiplier;
        
        
        
        public void IgnoreRandomStatus(bool status)
        {
            ignoreRandomMultiplier = status;
        }
        
        private void Awake()
        {
            // The instance ID is cached once so other code can read it without calling into the
            // engine.
            InstanceID = gameObject.GetInstanceID();
        }

        protected virtual void OnEnable()
        {
            // A stack that is re-enabled gets physics back, undoing the kinematic state that
            // AddToPlayer set.
            rb.isKinematic = false;
        }

        protected virtual void OnDisable()
        {
            CanInteract = false;
        }

        protected virtual void Start()
        {
            // In edit mode nothing is initialised, so TotalValue stays 0.
            if (!Application.isPlaying) return;
            StartCoroutine(DelayedStart());
        }

        private IEnumerator DelayedStart()
        {
            // Until the first frame has ended, TotalValue is 0 and CanInteract is false, so a
            // touch in that frame neither adds nor scores.
            yield return new WaitForEndOfFrame();
            // Without ignoreRandomMultiplier, the curve must have at least two keys because only
            // their values are read as the range. Example: collectPoint 10, keys 0.8 and 1.2, and
            // a roll of 1.15 give RoundToInt(11.5) = 12.
            _randomMultiplier = ignoreRandomMultiplier ? 1 : Random.Range(randomLevelMultiplierCurve.keys[0].value, randomLevelMultiplierCurve.keys[1].value);
            TotalValue = Mathf.RoundToInt(collectPoint * _randomMultiplier);
            if (MainAnimator != null) MainAnimator.keepAnimatorStateOnDisable = true;
            SetInitialScore();
            // A stack on the track can be collected from now on; the player's own stack and stacks
            // without a trigger (a gate's number, a crowd member) cannot.
            CanInteract = !isPlayer && triggerCollider;
        }

        private void SetInitialScore()
        {
            // The player's own stack hands its value to the Player. Any other stack shows its
            // value and tints itself by its share of MaxValue.
            if (isPlayer)
            {
                Player.SetTotalValue(TotalValue);
            }
            else
            {
                SetValueText();
                UpdateGlobal(TotalValue.NormalizeValue(MaxValue));
            }
        }

        public virtual void UpdateCostumeReferences(CostumeBase newBase)
        {
            // A null costume is ignored and the current one is kept. A new costume gets the
            // default gradient material.
            if(newBase == null) return;
                currentCostumeBase = newBase;
                currentCostumeBase.ModelRenderer.material = defaultGradientData.mat;

        }

        /// <summary>
        /// All four gradients are stored, but only the default one's material is applied here.
        /// </summary>
        public void UpdateGradients(GradientData defaultGradient, GradientData defaultNegativeGradient,
            GradientData collectableGradient, GradientData collectableNegativeGradient)
        {
            defaultGradientData = defaultGradient;
            defaultNegativeGradientData = defaultNegativeGradient;
            collectableGradientData = collectableGradient;
            collectableNegativeGradientData = collectableNegativeGradient;
            currentCostumeBase.ModelRenderer.material = defaultGradientData.mat;
        }

        private void FixedUpdate()
        {
            CheckFall();
        }

        public void DecreaseTotalValue(long amount)
        {
            // There is no lower bound, so the total can drop below zero, and HitToEnemyCollectable
            // treats a total of zero or less as spent.
            TotalValue -= amount;
            SetValueText();
        }
        
        public void IncreaseTotalValue(long amount)
        {
            TotalValue += amount;
            SetValueText();
        }

        public void SetTotalValue(long setAmount)
        {
            TotalValue = setAmount;
            SetValueText();
        }

        public long GetValue() => TotalValue;

        /// <summary>
        /// A gate's result: the new count, shown with a boing of the gate's size variation.
        /// </summary>
        public void SetCount(long count, float sizeVariation)
        {
            // The new value is written before the boing, so the text already shows it while the
            // scale punches.
            SetTotalValue(count);
            BoingScaleMultiplier = sizeVariation;
            PlayBoing();
        }

        public void UpgradeStack(int targetValue) => SetTotalValue(targetValue);

        /// <summary>
        /// The pieces of the stack's pile, in order.
        /// </summary>
        public List<Transform> GetStack() => externalRoot.Cast<Transform>().ToList();

        /// <summary>
        /// The stack stops counting as the player's base and its trigger goes off.
        /// </summary>
        public void DisableBase()
        {
            isPlayer = false;
            triggerCollider.enabled = false;
        }

        public void OnDestroySequence(float delay)
        {
            // Kill shrinks the stack and flags it collected, and the object is then removed after
            // the given delay.
            Kill();
            Destroy(gameObject, delay);
        }

        /// <summary>
        /// The background colour moves to the stack's value after the delay.
        /// </summary>
        public Tween ColorBackground(float delay) =>
            currentCostumeBase.ModelRenderer.material.DOFloat(TotalValue.NormalizeValue(MaxValue), "_TransitionAmount", BoingDuration).SetDelay(delay);

        public void OnAdded(Color highLightColor, Transform stunColor)
        {
            ValueText.color = highLightColor;
        }

        /// <summary>
        /// A stack leaving the crowd takes its value off the total; returns how long it takes to go.
        /// </summary>
        public float OnRemoved(bool destroyFirst)
        {
            // The stack's value comes off the player's main stack. Example: main 50, this 12, new
            // total 38. The player's own stack skips this step.
            if (!isPlayer) Player.SetTotalValue(Player.MainCollectable.Value - TotalValue);
            return BoingDuration;
        }

        /// <summary>
        /// After an enemy's trade the player's total follows its stack; a spent stack on the track is
        /// gone.
        /// </summary>
        public void HitToEnemyCollectable(EnemyCollectable enemyCollectable)
        {
            if (isPlayer) Player.SetTotalValue(TotalValue);
            else if (TotalValue <= 0) Kill();
        }

        private void SetValueText()
        {
            // A missing text field only logs, and the value has already changed.
            if (ValueText != null)
                ValueText.text = TotalValue.GetNumberWithLetter();
            else
                Debug.Log("null val", this);
        }

        public void AddToPlayer(bool isFirst = false)
        {
            // The stack goes kinematic with zero velocities so physics stops moving it once it
            // joins the crowd.
            rb.isKinematic = true;
            rb.linearVelocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            Vector3 angles = transform.eulerAngles;
            transform.SetParent(null);
            // The rotation is flattened to yaw only. Example: angles (20, 90, 5) become (0, 90, 0)
            // on both the root and rotateRoot.
            transform.rotation = Quaternion.Euler(0, angles.y, 0);
            rotateRoot.rotation = Quaternion.Euler(0, angles.y, 0);
            rotateRoot.localRotation = Quaternion.Euler(0, rotateRoot.localRotation.eulerAngles.y, 0);
            Player.AddAndReorder(this, isFirst);
            if (currentCostumeBase.ChangeParticle != null) currentCostumeBase.ChangeParticle.Play();
            HapticManager.Haptic(HapticTypes.MediumImpact);
            // The index passed is StackCount - 1, read after AddAndReorder has run. The first
            // stack is not reported as a collect.
            if (!isFirst)
                CurrentLevel.PlayerCollect(this, Player.StackCount - 1);
        }

        /// <summary>
        /// destroyScript and destroyInstant are read only when reorder is false. With reorder, the
        /// stack is either killed or knocked loose through OnWallHit.
        /// </summary>
        public void RemoveFromPlayerOnInteract(bool destroyOnHit = false, bool canCut = true, bool destroyScript = false, bool destroyInstant = false, bool reorder = true, bool useDeathAnimation = false, bool finishWin = false)
        {
            Player.RemoveFromStack(this, canCut);
            if (reorder)
            {
                Player.Reorder();
                if (destroyOnHit)
                {
                    Kill();
                }
                else
                {
                    OnWallHit();
                }
                
                if (currentCostumeBase.ChangeParticle != null) currentCostumeBase.ChangeParticle.Stop();
            }
            else
            {
                if (currentCostumeBase.ChangeParticle != null)
                    currentCostumeBase.ChangeParticle.Stop();
                // Every disabling branch below sets layer 36 first, so a repeat call on an already
                // handled stack returns here.
                if (gameObject.layer == 36) return;
                if (destroyScript)
                {
                    if(destroyInstant)
                        Destroy(gameObject);
                    else
                        Destroy(gameObject, Random.Range(2f, 3f));
                }
                else
                {
                    if (destroyInstant)
                    {
                        // Instant mode hides the model and turns off the trigger but keeps the
                        // object alive.
                        gameObject.layer = 36;
                        TriggerCollider.enabled = false;
                        modelRoot.SetActive(false);
                    }
                    else
                    {
                        gameObject.layer = 36;
                        TriggerCollider.enabled = false;
                        rb.linearVelocity = Vector3.zero;
                        rb.isKinematic = true;
                        // Tweens run only on an active object. An inactive one is simply destroyed
                        // after 1.5 s.
                        if(gameObject.activeInHierarchy)
                            modelRoot.transform.DOScale(0.1f, 0.35f).SetEase(Ease.OutBack);
                        Destroy(gameObject, 1.5f);
                    }

                }
            }
        }
        
        public void SetCollider(bool status)
        {
            // Only layers 8 and 36 are used, and TurnAvailable and DisableCollider set the same
            // two values.
            gameObject.layer = status ? 08 : 36;
        }


        public void SetOverrideMax(bool useOverride, long targetValue)
        {
            useOverrideMaxValue = useOverride;
            overrideMaxValue = targetValue;
        }

        public void DisableCollider()
        {
            gameObject.layer = 36;
        }

        public virtual void UpdateColor(float score, float duration = 0, float overrideMaxScore = 0, float delay = 0)
        {
            // Only score is read, and it only changes scale, through UpdateScale.
            UpdateScale(score);
        }

        public void UpdateGlobal(float value)
        {
            currentCostumeBase.ModelRenderer.material.SetFloat("_TransitionAmount", value);
        }

        public void UpdateLocalCollectable()
        {
            currentCostumeBase.ModelRenderer.material.SetFloat("_TransitionAmount", 0);
        }

        public void SetHolderDistance()
        {
            // The stored distance is the world-bounds depth on z of this object's own collider, or
            // 0 without one. OnValidate sets it in the editor.
            if(TryGetComponent(out Collider col))
            _holderDistanceByScaleAddValue =  col.bounds.size.z;
            else 
                _holderDistanceByScaleAddValue = 0;
        }

        public float GetHolderDistanceByScale()
        {
            return _holderDistanceByScaleAddValue;
        }

        public void SetIsCollected(bool status)
        {
            IsCollected = status;
        }

        public void TurnAvailable()
        {
            gameObject.layer = 08;
        }

        public void Explode()
        {
            // The exploded model is detached before the one-second Destroy so it is not removed
            // with this object.
            gameObject.layer = 36;
            Destroy(gameObject, 1f);
            ColorGradientData.HitParticle.Stop();
            ColorGradientData.ExplodedModel.gameObject.SetActive(true);
            ColorGradientData.ExplodedModel.transform.SetParent(null);
            ColorGradientData.ExplodedModel.transform.DOScale(transform.localScale, 0.3f);
            _explosionTimer = 0.3f;
            _explodeStartPos = ColorGradientData.ExplodedModel.transform.position;
        }

        public void OnWallHit()
        {
            transform.SetParent(null);
            CanInteract = true;
            gameObject.layer = 08;
            Vector3 pos = transform.position;
            // The stack pops 3 units up over 0.3 s and tilts by a random yaw within ±90° and pitch
            // within ±45° over 0.8 s.
            transform.DOMoveY(pos.y + 3, 0.3f).SetEase(Ease.OutExpo);
            float yDegree = Random.Range(-90f, 90f);
            float xDegree = Random.Range(45f, -45f);
            transform.DORotate(new Vector3(transform.eulerAngles.x + xDegree, transform.eulerAngles.y + yDegree, transform.eulerAngles.z), 0.8f);
            // After this, touching the player knocks this stack away instead of adding it, and
            // CheckFall starts running.
            CanHitPlayer = true;
            CanFall = true;
            PlayHitFx();
        }

        public void PlayHitFx()
        {
            if (hitParticle != null)
            {
                // The spawned particle is a separate scene object that nothing here destroys.
                var core = Instantiate(hitParticle, transform.position, Quaternion.identity);
                core.transform.SetParent(null);
                core.transform.localScale = hitParticle.transform.localScale;
            }

            if (ColorGradientData.HitParticle != null)
            {
                // The gradient's particle is unparented so it keeps playing after this stack is
                // destroyed.
                ColorGradientData.HitParticle.transform.SetParent(null);
                ColorGradientData.HitParticle.Play(true);
            }
        }

        public void Fall()
        {
            Vector3 scale = transform.localScale;
            transform.DOScale(scale * 0.7f, 0.3f).SetEase(Ease.OutBack);
        }

        public void PlayBoing()
        {
            // With a positive delay the boing waits in real time, so a Time.timeScale of 0 does
            // not hold it back.
            if (ignoreBoing) return;
            BoingTimer = boingTime;
            CurrentBoingDelay = boingDelay;
            if (BoingDelay > 0)
                StartCoroutine(DelayBoingRoutine());
            else
                AnimateBoing();
        }

        public void OnRemove()
        {
            Player.RemoveFromStackOnClear();
        }

        public void Kill()
        {
            Vector3 targetScale = transform.localScale;
            // The stack shrinks to 80 % over 0.15 s. Being flagged collected makes later stack
            // contacts ignore it, and the object is gone after 1 s.
            transform.DOScale(targetScale * 0.8f, 0.15f).SetEase(Ease.OutBack);
            
            SetIsCollected(true);
            Destroy(gameObject, 1f);
        }

        private void UpdateScale(float score)
        {
            // Score is clamped to 0–1, then the curve output maps onto 0.5–1 uniform scale.
            // Example: a curve output of 0.5 gives a scale of 0.75.
            score = Mathf.Clamp01(score);
            float my_curve_position = scaleCurve.Evaluate(score);
            float my_curve_value = Mathf.Lerp(0.5f, 1f, my_curve_position);
            transform.localScale = new Vector3(my_curve_value, my_curve_value, my_curve_value);
        }

        private void CheckFall()
        {
            if (!CanFall) return;
            
            // The ray starts 1.2 units above the pivot, runs 25 units along the stack's down axis
            // and hits only holeLayer.
            bool hit = Physics.Raycast(transform.position + new Vector3(0, 1.2f, 0), -transform.up, out RaycastHit hitInfo, 25, holeLayer);

            if (!hit)
            {
                // With no hole below, the stack sinks 3 units per second, no lower than y = -15.
                // Inside FixedUpdate, deltaTime is the fixed step, so a step of 0.02 lowers it by
                // 0.06.
                float newY = Mathf.Max(-15, transform.position.y - 3 * Time.deltaTime);
            
                rb.MovePosition(new Vector3(transform.position.x, newY, transform.position.z));
                return;
            }

            if (hitInfo.collider != null && hitInfo.collider.gameObject.TryGetComponent(out Hole hole))
            {
                // CanFall is cleared first so the hole logic runs once. The move is speed-based,
                // so 0.45 is a speed, not a duration. Kill follows 1.5 s later.
                CanFall = false;
                var position = hitInfo.transform.position;
                transform.DOMove(new Vector3(position.x, transform.position.y, position.z), 0.45f).SetEase(Ease.OutExpo).SetSpeedBased();
                Fall();
                Invoke(nameof(Kill), 1.5f);
            }
        }

        private void AnimateExplosionFx()
        {
            var dir = _explodeTargetPos - ColorGradientData.ExplodedModel.transform.position;
            // The exploded model moves toward the target at 10 units per second per call.
            ColorGradientData.ExplodedModel.transform.position += dir.normalized * (10 * Time.deltaTime);
        }

        public void HitWrong(Transform hitTransform, bool shake = true, float explosionYOffset = -2, float upMod = 1.1f, float zMod = -1f)
        {
            if (shake)
                ShakeTarget(hitTransform);
            rb.linearVelocity = Vector3.zero;
            // The body must be non-kinematic for the explosion force below to move it.
            rb.isKinematic = false;
            // A negative explosionYOffset moves the target below the exploded model. The target is
            // then clamped to the trigger bounds and pushed along the hit's up and forward axes,
            // so the defaults put it 1.1 up and 1 back.
            _explodeTargetPos = ColorGradientData.ExplodedModel.transform.position +
                                 Vector3.up * explosionYOffset;

            _explodeTargetPos = TriggerCollider.bounds.ClosestPoint(_explodeTargetPos);
            _explodeTargetPos += hitTransform.up * upMod;
            _explodeTargetPos += hitTransform.forward * zMod;

            ColorGradientData.HitParticle.Stop();
            currentCostumeBase.ExplodedModel.gameObject.SetActive(true);
            gameObject.layer = 36;
            triggerCollider.enabled = false;
            // A 250 force within a 15 radius comes from the computed point, and the stack is
            // destroyed 0.5 s later.
            GetComponent<Rigidbody>().AddExplosionForce(250f, _explodeTargetPos, 15f);
            Destroy(gameObject, 0.5f);
        }

        private void ShakeTarget(Transform hitTransform)
        {
        }

        private void OnTriggerEnter(Collider other)
        {
            // A collider carrying a Player is handled as the player even if it also has a
            // CollectableStack.
            if (other.TryGetComponent(out Player player))
            {
                OnPlayerEnter(player);
            }
            else if (other.TryGetComponent(out CollectableStack collectableStack))
            {
                OnCollectableStackEnter(collectableStack);
            }
        }

        private void OnPlayerEnter(Player player)
        {
            // OnWallHit sets both CanHitPlayer and CanInteract, so a knocked stack takes this
            // first branch and is never re-added.
            if (CanHitPlayer)
            {
                player.RemoveFromStackOnInteract(this);
            }
            else if (CanInteract)
            {
                // CanInteract is cleared before adding so a second trigger contact cannot add the
                // stack twice.
                CanInteract = false;
                AddToPlayer();
            }
            else if (IsCollected)
            {
                Kill();
            }
        }


        private void OnCollectableStackEnter(CollectableStack collectableStack)
        {
            // Only a knocked stack acts, and only against an uncollected one. Within 0.75 units
            // the other stack is removed, unless both have DoNotChangeOnSpawn, in which case this
            // one is removed. Farther away, this one is removed.
            if (CanHitPlayer && !collectableStack.IsCollected)
            {
                if (Vector3.Distance(collectableStack.transform.position, transform.position) < 0.75f)
                {
                    if (collectableStack.DoNotChangeOnSpawn)
                    {
                        if (DoNotChangeOnSpawn)
                        {
                            // The world position is kept across unparenting so the stack does not
                            // jump when it leaves its holder.
                            var pos = transform.position;
                            transform.SetParent(null);
                            transform.position = pos;
                            RemoveFromPlayerOnInteract(true, destroyScript: true, useDeathAnimation: true);
                        }
                        else
                        {
                            var pos = collectableStack.transform.position;
                            collectableStack.transform.SetParent(null);
                            collectableStack.transform.position = pos;
                            collectableStack.RemoveFromPlayerOnInteract(true, destroyScript: true, useDeathAnimation: true);
                        }
                    }
                    else
                    {
                        var pos = collectableStack.transform.position;
                        collectableStack.transform.SetParent(null);
                        collectableStack.transform.position = pos;
                        collectableStack.RemoveFromPlayerOnInteract(true, destroyScript: true, useDeathAnimation: true);
                    }
                }
                else
                {
                    var pos = transform.position;
                    transform.SetParent(null);
                    transform.position = pos;
                    RemoveFromPlayerOnInteract(true, destroyScript: true, useDeathAnimation: true);
                }
            }
        }

        private void OnValidate()
        {
            // In the editor, an NpcLoader makes the object an NPC and leaves its layer alone.
            // Otherwise it becomes a layer 8 Collectable. The hole mask is copied from
            // GameManager.Instance.
            SetHolderDistance();
            if(TryGetComponent(out NpcLoader npcLoader))
            {
                gameObject.tag = "NPC";
            }
            else
            {
                gameObject.layer = 8;
                gameObject.tag = "Collectable";
            }

            holeLayer = GameManager.Instance.HoleLayer;
        }

        private void AnimateBoing()
        {
            // The punch adds BoingScaleMultiplier to each axis and springs back over
            // BoingDuration.
            boingRoot.DOPunchScale(Vector3.one * BoingScaleMultiplier, BoingDuration);
        }

        private IEnumerator DelayBoingRoutine()
        {
            yield return new WaitForSecondsRealtime(BoingDelay);
            AnimateBoing();
            // The delay marker is reset only after the boing has played.
            CurrentBoingDelay = -999;
        }
    }
}
