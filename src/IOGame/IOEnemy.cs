/*
 * Steers a computer-controlled numbered character. A sensor reports nearby rivals, and a state
 * machine moves the character between idle, collect, chase, flee, immortal and die states. Most
 * transitions depend on the velocity level that the shared VelocityCalculator reports for this
 * enemy. Each state's tick writes a steering direction into joystickDir and moveDirection, and
 * FixedUpdate turns joystickDir into rigidbody motion through Move and CalculateMovement. Init
 * must run first, because Update reads the AIController and the rigidbody that Init creates or
 * fetches. Both update loops do nothing unless the game manager exists, the game is InGame and the
 * enemy is not dead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxneNia.Scripts.AI;
using _IxneNia.Scripts.Attributes;
using UnityEngine;

namespace IOGame
{
    public class IOEnemy : NumberedCharacter, IVelocityData, IMoveSpeedData
    {
        [HideInInspector]
        [SerializeField]
        public bool showCollectableDebug;
        [HideInInspector]
        [SerializeField]
        public bool showEnemyDebug;
        [HideInInspector]
        [SerializeField]
        public bool showSensorDebug;
        /// <summary>
        /// Exposed through the EnemyAIStats property for other components to read or replace.
        /// </summary>
        [SerializeField]
        private EnemyAIStats enemyAIStats;
        /// <summary>
        /// Base sensor radius from the inspector. Init copies it into starterRadius, and the
        /// level-based sizing scales it.
        /// </summary>
        [SerializeField]
        private float sensorRadius;
        [SerializeField]
        private int startValue;
        [SerializeField]
        private float turnSpeed;
        private AIController _aiController;
        [SerializeField]
        [HideInInspector]
        private EnemyAISensor sensor;
        private Rigidbody _mRigidbody;
        /// <summary>
        /// The _currentDir and _oldDir fields are only declared here and are not read by the
        /// methods below.
        /// </summary>
        private Vector3 _currentDir;
        private Vector3 _oldDir;
        private IOCollectableManager _collectableManager;
        /// <summary>
        /// threatValue and safeValue are only compared against in GoToCollectableToCollect's
        /// level-3 branch, as extra distance bounds next to the scale-derived ones.
        /// </summary>
        private int threatValue;
        private int safeValue;
        private float starterRadius;
        private float currentRadius;
        private EnemyAICosmetic _enemyAICosmetic;
        private EnemyAIAnimation _enemyAIAnimation;
        private Vector3 _escapeTrajectory;
        private Vector3 _attackTrajectory;
        private float _escapeVelocityMagnitude;
        private float _attackVelocityMagnitude;
        private int _highLevelEnemyCount;
        private int _lowLevelEnemyCount;
        [Header("AI States")]
        [SerializeField]
        private bool isIdle;
        [SerializeField]
        private bool isChasing;
        [SerializeField]
        private bool isFleeing;
        [SerializeField]
        private bool isCollecting;
        [SerializeField]
        private bool isAttacking;
        [SerializeField]
        private bool isImmortal;
        [SerializeField]
        private bool isDead;
        /// <summary>
        /// Seconds spent fleeing, reset on flee enter. FleeBehaviour grows it by the fixed step.
        /// </summary>
        private float _fleeTimer;
        private float _fleeSecondLimit;
        /// <summary>
        /// Once true, the transitions from collect and from flee to idle can no longer fire.
        /// </summary>
        private bool _canBreakFleeBehaviour;
        private float _thinkTimeWaitTimer;
        private bool _willChangeCollectable;
        private bool _idlePointAssigned;
        /// <summary>
        /// Target of the idle wander. It is only used while _idlePointAssigned is true.
        /// </summary>
        private Vector3 idlePointPos;
        private NumberedCharacter _lowEnemy;
        private NumberedCharacter _highEnemy;
        /// <summary>
        /// Set when the chased rival has no collectables left. It blocks ChaseToIdleCondition.
        /// </summary>
        private bool _chaseCompleted;
        private Vector3 aiDir;
        /// <summary>
        /// Last steering direction. OnCollisionStay reflects it off the contact normal.
        /// </summary>
        private Vector3 moveDirection;
        private bool _hasCollision;
        private ContactPoint contactPoint;
        private GameObject contactGameObject;
        private bool _inCollision;
        /// <summary>
        /// Per-physics-step displacement, not units per second. CalculateMovement caps its length
        /// at moveSpeed times the fixed step.
        /// </summary>
        private Vector3 velocity;
        /// <summary>
        /// Direction that Move feeds to CalculateMovement when the input type is the joystick.
        /// </summary>
        private Vector3 joystickDir;
        private bool _checkingCollisionExit;
        public Action OnEnemyStopped;
        public Action OnEnemyStartMoving;

        public EnemyAIStats EnemyAIStats { get => enemyAIStats; set => enemyAIStats = value; }
        public float SensorRadius => sensorRadius;
        public List<NumberedCharacter> DetectedOnes => sensor.DetectedEnemies;
        private float TurnSpeed => turnSpeed;
        public Vector3 Velocity { get; private set; }
        public int StartNumber { get; set; }
        public string StartName { get; set; }
        protected override int StartNumberLevel => startValue;
        /// <summary>
        /// Rivals with a number equal to this enemy's fall in neither count.
        /// </summary>
        private int HighEnemyCount => DetectedOnes.Count(e => e.Number > Number);
        private int LowEnemyCount => DetectedOnes.Count(e => e.Number < Number);

        public override void Init()
        {
            // Base initialisation runs first, so NumberColor and the scale are in place before the
            // sensor is sized.
            base.Init();
            _mRigidbody = GetComponent<Rigidbody>();
            _collectableManager = FindObjectOfType<IOCollectableManager>();
            _enemyAICosmetic = GetComponent<EnemyAICosmetic>();
            _enemyAIAnimation = GetComponentInChildren<EnemyAIAnimation>();
            // Subscribed before the cosmetic Init so that the init event reaches the animation
            // component.
            _enemyAICosmetic.OnEnemyCosmeticInit += (costume, accessory) =>
                _enemyAIAnimation.Initialize(costume, accessory, this, this);
            _enemyAICosmetic.Init();
            SetDetectedEnemyValues();
            // The smallest sensor is the inspector's radius, so a level-2 enemy is not blind.
            starterRadius = sensorRadius;
            // The localScale argument is passed, but the method tests transform.localScale
            // directly.
            SetSensorRadiusByLevelNumber(NumberColor, transform.localScale);
            // The controller is built before the sensor events are wired, so a detection can never
            // reach the handlers before _aiController exists.
            SetAISettingAndInit();
            SetDetectionEvents();
        }

        /// <summary>
        /// Sizes the sensor as sensorRadius times (level - 2), clamped between starterRadius and
        /// twice sensorRadius. With a radius of 3, level 3 gives 3, level 4 gives 6, and level 5
        /// gives 9, clamped to 6. Levels below 2 return early and leave both the radius and the
        /// gizmo flag untouched.
        /// </summary>
        private void SetSensorRadiusByLevelNumber(int numLevel, Vector3 localScale)
        {
            if (numLevel - 2 < 0) return;
            if (transform.localScale != Vector3.zero)
            {
                sensor.SetRadius(Mathf.Clamp(sensorRadius * (numLevel - 2), starterRadius, sensorRadius * 2));
            }
            else
            {
                // A zero scale falls back to the starting radius.
                sensor.SetRadius(starterRadius);
            }
            sensor.ShowGizmoWires = showSensorDebug;
        }

        private void FixedUpdate()
        {
            // Motion runs in the physics step, while the decisions are made in Update.
            if (IOGameManager.Instance == null) return;
            if (IOGameManager.Instance.CurrentGameState != IOGameState.InGame) return;
            if (isDead) return;
            Move();
        }

        protected override void Update()
        {
            if (IOGameManager.Instance == null) return;
            if (IOGameManager.Instance.CurrentGameState != IOGameState.InGame) return;
            if (isDead) return;
            base.Update();
            // Transitions are registered again on every frame, after the base update.
            SetAIConditions();
            // Planar heading taken from the rigidbody velocity that Move sets in the physics step.
            aiDir = new Vector3(_mRigidbody.velocity.x, 0, _mRigidbody.velocity.z).normalized;
        }

        public Vector3 EscapeTrajectory => _escapeTrajectory;
        public Vector3 AttackTrajectory => _attackTrajectory;
        public float EscapeMagnitude => _escapeVelocityMagnitude;
        public float AttackMagnitude => _attackVelocityMagnitude;
        private Vector3 EscapeDir { get; set; }
        private Vector3 AttackDir { get; set; }

        /// <summary>
        /// The counts are cached so that they change only on Init and on sensor events, not on
        /// every read.
        /// </summary>
        private void SetDetectedEnemyValues()
        {
            _highLevelEnemyCount = HighEnemyCount;
            _lowLevelEnemyCount = LowEnemyCount;
        }

        private void OnTriggerEnter(Collider other)
        {
            var trTag = other.tag;

            // Wall triggers set the collision flag and collectables are picked up. Other triggers
            // are ignored here.
            if (trTag.Equals("WallColl"))
            {
                _hasCollision = true;
            }
            else if (trTag.Equals(IOConstant.Collectable))
            {
                CollectableTriggerEnterCheck(other.GetInstanceID());
            }
        }

        /// <summary>
        /// Hands the collectable this enemy and a null second argument, then registers it with the
        /// manager found in Init.
        /// </summary>
        protected override void SetCollectableCollectBehaviour(IOCollectable collectable)
        {
            collectable.CollectBehaviour(this, null);
            _collectableManager.AddCollectable(collectable);
        }

        private void SetDetectionEvents()
        {
            sensor.OnNewDetectionAdded += OnEnemyDetected;
            sensor.OnDetectionRemoved += OnEnemyUndetected;
        }

        /// <summary>
        /// A rival seen or lost (the player too) updates the counts and the way away from the
        /// nearest bigger one.
        /// </summary>
        private void OnEnemyDetected()
        {
            SetDetectedEnemyValues();
            _highEnemy = sensor.NearestHighLevelEnemy;
            // Points from the nearest bigger rival to this enemy. With no bigger rival in range,
            // EscapeDir keeps its last value.
            if (_highEnemy != null) EscapeDir = (transform.position - _highEnemy.transform.position).normalized;
        }

        /// <summary>
        /// Losing a rival recomputes the same values as gaining one.
        /// </summary>
        private void OnEnemyUndetected()
        {
            OnEnemyDetected();
        }

        /// <summary>
        /// Transitions are registered before Init and Start, so the controller has its rules when
        /// it starts.
        /// </summary>
        private void SetAISettingAndInit()
        {
            _aiController = new AIController();
            SetAIConditions();
            _aiController.Init(this);
            _aiController.Start();
        }

        public bool IsIdle => isIdle;
        public bool IsChasing => isChasing;
        public bool IsFleeing => isFleeing;
        public bool IsCollecting => isCollecting;
        public bool IsAttacking => isAttacking;
        public bool IsImmortal => isImmortal;
        public bool IsDead => isDead;

        /// <summary>
        /// Registers three transitions from any state (flee, immortal, die) and twelve
        /// state-to-state transitions, each guarded by a condition method below.
        /// </summary>
        private void SetAIConditions()
        {
            _aiController.Any(_aiController.PeekState<StateFlee>(), out _)
                .When(FleeAnyCondition);

            _aiController.Any(_aiController.PeekState<StateImmortal>(), out _)
                .When(ImmortalAnyCondition);

            _aiController.Any(_aiController.PeekState<StateDie>(), out _)
                .When(DieAnyCondition);

            _aiController.From<StateIdle>().To(_aiController.PeekState<StateCollect>())
                .When(IdleToCollectCondition);

            _aiController.From<StateCollect>().To(_aiController.PeekState<StateIdle>())
                .When(CollectToIdleCondition);

            _aiController.From<StateCollect>().To(_aiController.PeekState<StateChase>())
                .When(CollectToChaseCondition);

            _aiController.From<StateCollect>().To(_aiController.PeekState<StateFlee>())
                .When(CollectToFleeCondition);

            _aiController.From<StateChase>().To(_aiController.PeekState<StateFlee>())
                .When(ChaseToFleeCondition);

            _aiController.From<StateFlee>().To(_aiController.PeekState<StateChase>())
                .When(FleeToChaseCondition);

            _aiController.From<StateChase>().To(_aiController.PeekState<StateCollect>())
                .When(ChaseToCollectCondition);

            _aiController.From<StateFlee>().To(_aiController.PeekState<StateCollect>())
                .When(FleeToCollectCondition);

            _aiController.From<StateIdle>().To(_aiController.PeekState<StateFlee>())
                .When(IdleToFleeCondition);

            _aiController.From<StateIdle>().To(_aiController.PeekState<StateChase>())
                .When(IdleToChaseCondition);

            _aiController.From<StateFlee>().To(_aiController.PeekState<StateIdle>())
                .When(FleeToIdleCondition);

            _aiController.From<StateChase>().To(_aiController.PeekState<StateIdle>())
                .When(ChaseToIdleCondition);
        }

        /// <summary>
        /// From any state, flee is chosen when the velocity level is 4.
        /// </summary>
        private bool FleeAnyCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 4;
        }

        /// <summary>
        /// From any state, immortal is chosen when the velocity level is 6.
        /// </summary>
        private bool ImmortalAnyCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 6;
        }

        /// <summary>
        /// The dying flag is set by DieBehaviour, which runs on the die tick.
        /// </summary>
        private bool DieAnyCondition()
        {
            return IsDying;
        }

        private bool IdleToCollectCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 1;
        }

        /// <summary>
        /// Idle is entered only when the level is outside 1 to 3 and flee has not yet become
        /// breakable. For example, a level of 5 passes while a level of 3 does not.
        /// </summary>
        private bool CollectToIdleCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) != 1 &&
                IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) != 2 &&
                IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) != 3 &&
                !_canBreakFleeBehaviour;
        }

        private bool CollectToChaseCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 2;
        }

        private bool CollectToFleeCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 4;
        }

        private bool ChaseToFleeCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 4;
        }

        private bool FleeToChaseCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 2;
        }

        private bool ChaseToCollectCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 1;
        }

        private bool FleeToCollectCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 1;
        }

        private bool IdleToFleeCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 4;
        }

        private bool IdleToChaseCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 2;
        }

        private bool FleeToIdleCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) != 1 &&
                IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) != 2 &&
                IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) != 3 &&
                !_canBreakFleeBehaviour;
        }

        /// <summary>
        /// Unlike the other routes back to idle, this one allows level 3, but it requires an
        /// unfinished chase and the chased rival still holding collectables.
        /// </summary>
        private bool ChaseToIdleCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) != 1 &&
                IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) != 2 &&
                !_chaseCompleted &&
                IOGameManager.Instance.UtilsController.CollectableController.HaveEnemyCollectableByCount(_lowEnemy, this);
        }

        /// <summary>
        /// The IdleCondition, ChaseCondition, FleeCondition, CollectCondition and DepositCondition
        /// methods are not referenced by SetAIConditions.
        /// </summary>
        private bool IdleCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 3;
        }

        private bool ChaseCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 2;
        }

        private bool FleeCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 4;
        }

        private bool CollectCondition()
        {
            return IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 1;
        }

        private bool DepositCondition()
        {
            return isInCollectArea;
        }

        [AIMethod]
        private void OnIdleEnter()
        {
            isIdle = true;
        }

        [AIMethod]
        private void OnIdleTick()
        {
            IdleBehaviour();
        }

        [AIMethod]
        private void OnIdleExit()
        {
            isIdle = false;
        }

        [AIMethod]
        private void OnChaseEnter()
        {
            isChasing = true;
        }

        [AIMethod]
        private void OnChaseTick()
        {
            ChaseBehaviour();
        }

        [AIMethod]
        private void OnChaseExit()
        {
            isChasing = false;
        }

        [AIMethod]
        private void OnDieEnter()
        {
            // Setting isDead stops both update loops from the next frame onward.
            isDead = true;
        }

        [AIMethod]
        private void OnDieTick()
        {
            DieBehaviour();
        }

        [AIMethod]
        private void OnDieExit()
        {
            // Destruction happens on leaving the die state, not on entering it.
            Die();
        }

        [AIMethod]
        private void OnFleeEnter()
        {
            isFleeing = true;
            // Each entry into flee restarts the timer.
            _fleeTimer = 0;
        }

        [AIMethod]
        private void OnFleeTick()
        {
            FleeBehaviour();
        }

        [AIMethod]
        private void OnFleeExit()
        {
            isFleeing = false;
        }

        [AIMethod]
        private void OnCollectEnter()
        {
            isCollecting = true;
        }

        [AIMethod]
        private void OnCollectTick()
        {
            CollectBehaviour();
        }

        [AIMethod]
        private void OnCollectExit()
        {
            isCollecting = false;
        }

        [AIMethod]
        private void OnImmortalEnter()
        {
            isImmortal = true;
        }

        [AIMethod]
        private void OnImmortalTick()
        {
            // Stays immortal while the level is 6, and otherwise hands over directly to flee.
            if (IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 6) return;
            _aiController.PeekState<StateImmortal>()
                .ChangeTo(_aiController.PeekState<StateFlee>());
        }

        [AIMethod]
        private void OnImmortalExit()
        {
            isImmortal = false;
        }

        [AIMethod]
        private void OnDepositEnter()
        {
        }

        [AIMethod]
        private void OnDepositTick()
        {
        }

        [AIMethod]
        private void OnDepositExit()
        {
        }

        private float CollectThinkTime => 0.25f;

        private void CollectBehaviour()
        {
            // The coroutine never yields a wait, so it runs to completion inside this call on
            // every tick.
            StartCoroutine(CollectBehaviourCoroutine());
        }

        public IOCollectable CollectableToCollect { get; private set; }

        /// <summary>
        /// An empty or deactivated target triggers a new search this tick. Steering starts on a
        /// later tick.
        /// </summary>
        private IEnumerator CollectBehaviourCoroutine()
        {
            if (CollectableToCollect == null || !CollectableToCollect.gameObject.activeInHierarchy)
            {
                FindCollectable();
                yield break;
            }
            GoToCollectableToCollect();
        }

        private void SetCollectableToCollect(IOCollectable collectable)
        {
            CollectableToCollect = collectable;
        }

        /// <summary>
        /// The search depends on the level. Level 1 searches by this enemy's own NumberColor and
        /// position. Level 3 searches around the low rival with true. Any other level searches
        /// around the high rival with false.
        /// </summary>
        private void FindCollectable()
        {
            CollectableToCollect = null;
            if (IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 1)
            {
                SetCollectableToCollect(IOGameManager.Instance.UtilsController.CollectableController.FindCollectable(NumberColor, transform.position));
                return;
            }
            if (IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this) == 3)
            {
                SetCollectableToCollect(IOGameManager.Instance.UtilsController.CollectableController.FindCollectableByInterval(_lowEnemy, transform.position, true));
                return;
            }
            SetCollectableToCollect(IOGameManager.Instance.UtilsController.CollectableController.FindCollectableByInterval(_highEnemy, transform.position, false));
        }

        /// <summary>
        /// Steers toward the current target only while its distance fits the rule for the current
        /// level, and otherwise searches again.
        /// </summary>
        private void GoToCollectableToCollect()
        {
            if (CollectableToCollect == null) return;
            var position = transform.position;
            var collectablePosition = CollectableToCollect.transform.position;
            var collectableDistance = Vector3.Distance(position, collectablePosition);
            var dir = (collectablePosition - position).normalized;
            // Both bounds are measured in thousandths of scale units. With scale.x 1.2 and a
            // collectable scale of 0.2, the safe bound is 1000 and the threat bound is 1400.
            var safeValueCalculate = (transform.localScale.x * 1000) - (CollectableToCollect.transform.localScale.x * 1000);
            var threatValueCalculate = (transform.localScale.x * 1000) + (CollectableToCollect.transform.localScale.x * 1000);
            var velocityLevel = IOGameManager.Instance.UtilsController.VelocityCalculator.GetVelocityLevel(this);
            if (velocityLevel == 1)
            {
                // At level 1 the target is followed only inside the safe bound. With scale.x 1.2
                // and a collectable of 0.2, that means within 1000 units.
                if (collectableDistance <= safeValueCalculate)
                {
                    SetDirectionLikeJoystick(dir);
                    return;
                }
            }
            else if (velocityLevel == 3)
            {
                // Level 3 needs the distance to fit both bound pairs: the scale-derived ones and
                // the fields safeValue and threatValue.
                if (collectableDistance <= safeValueCalculate &&
                    collectableDistance >= safeValue &&
                    collectableDistance <= threatValueCalculate &&
                    collectableDistance >= threatValue)
                {
                    SetDirectionLikeJoystick(dir);
                    return;
                }
            }
            else if (velocityLevel == 4)
            {
                // Level 4 follows only targets between the two bounds. With the numbers above,
                // that is 1000 to 1400 units away.
                if (collectableDistance >= safeValueCalculate &&
                    collectableDistance <= threatValueCalculate)
                {
                    SetDirectionLikeJoystick(dir);
                    return;
                }
            }
            FindCollectable();
        }

        /// <summary>
        /// Writes both fields so that Move uses the new heading and collision handling can reflect
        /// it.
        /// </summary>
        private void SetDirectionLikeJoystick(Vector3 dir)
        {
            moveDirection = dir;
            joystickDir = dir;
        }

        private void IdleBehaviour()
        {
            StartCoroutine(IdleBehaviourCoroutine());
        }

        /// <summary>
        /// Runs synchronously, like the collect coroutine. Within 1.5 units of the idle point it
        /// switches the state to collect. Otherwise it steers toward the point, or picks one when
        /// none is assigned.
        /// </summary>
        private IEnumerator IdleBehaviourCoroutine()
        {
            if (_idlePointAssigned)
            {
                var distance = Vector3.Distance(transform.position, idlePointPos);
                if (distance <= 1.5f)
                {
                    // _idlePointAssigned is not cleared here, so the old point stays assigned for
                    // the next idle visit.
                    _aiController.PeekState<StateIdle>().ChangeTo(_aiController.PeekState<StateCollect>());
                    yield break;
                }
                GoToIdlePoint();
                yield break;
            }
            FindRandomPoint();
        }

        private void FindRandomPoint()
        {
            // Draws points from the camera manager's bounds and retries recursively until one lies
            // more than 2.5 units away.
            var randomPos = IOGameManager.Instance.cameraManager.RandomPointInBounds();
            var distance = Vector3.Distance(transform.position, randomPos);
            if (distance <= 2.5f)
            {
                FindRandomPoint();
                return;
            }
            idlePointPos = randomPos;
            _idlePointAssigned = true;
        }

        private void GoToIdlePoint()
        {
            SetDirectionLikeJoystick((idlePointPos - transform.position).normalized);
        }

        private void FleeBehaviour()
        {
            // Flee and chase both set the slider to 0.8.
            attackDetectRadiusSlider.value = 0.8f;
            SetDirectionLikeJoystick(EscapeDir);
            _fleeTimer += Time.fixedDeltaTime;

            if (_fleeTimer >= _fleeSecondLimit)
            {
                // After _fleeSecondLimit seconds of fleeing, the guarded routes back to idle are
                // blocked.
                _canBreakFleeBehaviour = true;
            }
        }

        private void ChaseBehaviour()
        {
            StartCoroutine(ChaseBehaviourCoroutine());
        }

        /// <summary>
        /// Checks the rival's collectable count first. A count of 0 marks the chase as done and
        /// runs one idle step. With no rival chosen yet, it requests one and updates the chase
        /// state. Otherwise it steers toward the rival.
        /// </summary>
        private IEnumerator ChaseBehaviourCoroutine()
        {
            attackDetectRadiusSlider.value = 0.8f;
            var lowLevelEnemyCount = IOGameManager.Instance.UtilsController.CollectableController.GetEnemiesCollectableCount(_lowEnemy, this);
            if (lowLevelEnemyCount == 0)
            {
                _chaseCompleted = true;
                IdleBehaviour();
                yield break;
            }
            if (_lowEnemy == null)
            {
                RequestLowEnemy();
                _aiController.PeekState<StateChase>().Update();
                yield break;
            }
            GoToLowEnemy();
        }

        private void RequestLowEnemy()
        {
            // Asks for a rival exactly one level below this enemy's NumberColor, passing this
            // gameObject.
            _lowEnemy = IOGameManager.Instance.UtilsController.CollectableController.FindEnemyByLevel(NumberColor - 1, gameObject);
        }

        private void GoToLowEnemy()
        {
            SetDirectionLikeJoystick((_lowEnemy.transform.position - transform.position).normalized);
        }

        private void DieBehaviour()
        {
            // Zeroing velocity and joystickDir leaves no leftover motion.
            isDying = true;
            velocity = Vector3.zero;
            joystickDir = Vector3.zero;
        }

        protected override void Die()
        {
            base.Die();
            // Destroys the whole GameObject once the base death logic has run.
            GameObject.Destroy(gameObject);
        }

        private void CalculateMovement(Vector3 dir)
        {
            // A zero input adds nothing, so the velocity keeps its current value instead of
            // braking.
            var regularDir = Vector3.zero;
            if (dir != Vector3.zero)
            {
                regularDir = dir.normalized;
            }
            var time = Time.fixedDeltaTime;
            // Converts the speed into distance per step. For example, a moveSpeed of 5 at a 0.02
            // step gives 0.1.
            var speed = moveSpeed * time;
            // Multiplied by the step time, this adds speed / TurnSpeed to the velocity each
            // physics step. The result is then capped at the move speed's distance per step.
            var requiredAcceleration = speed / (TurnSpeed * time);
            velocity += regularDir * requiredAcceleration * time;
            velocity = Vector3.ClampMagnitude(velocity, speed);
        }

        private void OnCollisionStay(Collision collisionInfo)
        {
            // Only the first contact point is used.
            var contact = collisionInfo.GetContact(0);
            contactPoint = contact;
            contactGameObject = collisionInfo.gameObject;
            _inCollision = true;
            // When the current state reports completion, the heading bounces off the contact
            // normal and the collect state is exited. Otherwise the collision flags are cleared.
            if (_aiController.CurrentState.IsCompleted)
            {
                var direction = Vector3.Reflect(moveDirection, contact.normal);
                SetDirectionLikeJoystick(direction);
                _aiController.PeekState<StateCollect>().Exit();
                return;
            }
            SetCollisionExit();
        }

        private void OnCollisionExit(Collision other)
        {
            _inCollision = false;
        }

        /// <summary>
        /// Clears the collision flags, as the player's method of the same name does; the touched
        /// object keeps its collider, so a rival touched once can still be eaten.
        /// </summary>
        private void SetCollisionExit()
        {
            _checkingCollisionExit = false;
            _inCollision = false;
            _hasCollision = false;
        }

        public bool IsEnemyStopped { get; set; }

        #region Event Receiver Methods
        /// <summary>
        /// Raises OnEnemyStopped after the flag is set, so listeners see IsEnemyStopped as true.
        /// </summary>
        private void EnemyStop()
        {
            IsEnemyStopped = true;
            OnEnemyStopped?.Invoke();
        }

        /// <summary>
        /// Picks the input direction by comparing the input base's runtime type to the joystick
        /// type. In the other branch, projectedDir's x and y become the planar x and z.
        /// </summary>
        private void Move()
        {
            if (IOGameManager.Instance.inputManager.inputBase.GetType() == IOGameManager.Instance.inputManager.Joystick) CalculateMovement(new Vector3(joystickDir.x, 0, joystickDir.z));
            else CalculateMovement(new Vector3(projectedDir.x, 0, projectedDir.y));
            // Because velocity already holds a per-step distance, it is added to the position
            // directly, and y is kept as it was.
            _mRigidbody.MovePosition(new Vector3(_mRigidbody.position.x + velocity.x, _mRigidbody.position.y, _mRigidbody.position.z + velocity.z));
            // The same vector is written as the rigidbody velocity, and Update derives aiDir from
            // it.
            _mRigidbody.velocity = new Vector3(velocity.x, 0, velocity.z);
            IsEnemyStopped = false;
            // Runs on every physics step, so listeners receive this event continuously while the
            // enemy is alive.
            OnEnemyStartMoving?.Invoke();
        }
        #endregion
    }
}
