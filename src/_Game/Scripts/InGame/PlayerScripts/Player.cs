/*
 * Runs the player side of a runner level. The first tap starts movement, camera and music, and
 * then the crowd's total changes as stacks, gates and obstacles are met. The total lives on the
 * main collectable. SetTotalValue writes it, notifies listeners and, once a started run reaches
 * zero or less, sends the crowd down the death path, which schedules OnLose. Gate (operator)
 * collection is locked for a while after each gate and remembers the previous gate so the level's
 * slot machine pointer can follow. Most effects are DOTween tweens and delayed calls, so fields
 * such as _operatorAdditionalDistance and IsGameStarted are read by callbacks that fire after the
 * method that set them has returned.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.Bonus;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.OperatorSystem;
using _Game.Scripts.Managers;
using _Game.Scripts.Utils;
using IxneNia.Scripts.Input;
using _IxneNia.Scripts.Managers;
using obveza.UI.UIPanelControl.Structs;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.PlayerScripts
{
    /// <summary>
    /// SelectionBase makes a click on any child in the Scene view select this object instead.
    /// </summary>
    [SelectionBase]
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// Index 0 is the node the main collectable is spawned under in SpawnCollectablePlayer, so
        /// the list needs at least one entry when Start runs.
        /// </summary>
        [SerializeField] private List<CollectableHolderPoint> frontCollectableHolderPointsList;
        [SerializeField] private HorizontalSwerveInputController horizontalSwerveInputController;
        [SerializeField] private PlayerHolder playerHolder;
        [SerializeField] private CollectablePlayer collectablePlayerPrefab;
        /// <summary>
        /// Evaluated over 0..1 in the gate hold and merge tweens; half of the curve value is added
        /// to the gate's scale.
        /// </summary>
        [SerializeField] private AnimationCurve jumpPowerCurve;
        /// <summary>
        /// Percent handed to SpeedController when the bonus run starts.
        /// </summary>
        [SerializeField] private float bonusSpeed;
        [SerializeField] private Transform firstPoint;
        [SerializeField] private Transform lastPoint;
        [SerializeField] private Rigidbody rb;
        
        private GameManager GameManager => GameManager.Instance;
        private CameraManager CameraManager => CameraManager.Instance;
        private HapticManager HapticManager => HapticManager.Instance;
        private AudioManager AudioManager => AudioManager.Instance;
        private UIManager UIManager => UIManager.Instance;
        /// <summary>
        /// Read on every access, so it follows whatever level LevelManager currently holds.
        /// </summary>
        private Level CurrentLevel => LevelManager.CurrentLevel;
        private LevelManager LevelManager => LevelManager.Instance;

        /// <summary>
        /// Set in Awake, so the most recent Player to wake is the one other scripts reach.
        /// </summary>
        public static Player Instance { get; private set; }
        /// <summary>
        /// Stacks join in AddAndReorder and CollectToTotal and leave through the Remove methods and
        /// OutAll; StackCount is just this list's size.
        /// </summary>
        public List<CollectableStack> CollectedCollectableStacksList { get; private set; } = new();
        public Transform FirstPoint => firstPoint;
        public Transform LastPoint => lastPoint;
        public Rigidbody Rb => rb;
        public int StackCount => CollectedCollectableStacksList.Count;
        public HorizontalSwerveInputController SwerveInputController => horizontalSwerveInputController;
        /// <summary>
        /// Half the holder mesh's world width less a margin, e.g. extents.x of 3 gives a bound of
        /// 2.5.
        /// </summary>
        public float XBound => playerHolder.MeshRenderer.bounds.extents.x - 0.5f;
        public List<CollectableHolderPoint> FrontCollectableHolderPointsList => frontCollectableHolderPointsList;
        public PlayerHolder PlayerHolder => playerHolder;
        public bool IsGameStarted { get; set; }
        public bool IsBonusStarted { get; set; }
        public FinishLine FinishLine { get; set; }
        public CollectablePlayer MainCollectable { get; set; }
        /// <summary>
        /// Overwritten with the gate result in CollectOperator and increased by DelayedScore;
        /// OnScoreChangedAction fires after both.
        /// </summary>
        public long LastScore { get; set; }
        /// <summary>
        /// Cleared by PreventMultipleOperator as each gate is taken and set again only after both
        /// of its delays have passed.
        /// </summary>
        public bool CanCollectOperator { get; set; } = true;
        /// <summary>
        /// Used as the start value for the spawn in Start.
        /// </summary>
        public long AdditionalStartValue { get; set; }
        private bool IsStoreOpen => GameStateController.isStoreOpen;

        private Vector3 _playerCameraPosition;

        /// <summary>
        /// Written per gate in CollectOperator and read again by the delayed merge and travel code,
        /// so it holds the distance of the most recently collected gate.
        /// </summary>
        private float _operatorAdditionalDistance;
        /// <summary>
        /// The gate before the current one, used to decide where the slot machine pointer starts
        /// from; null until the first gate is collected.
        /// </summary>
        private OperatorBase _lastOperator;
        public System.Action OnTotalValueChangedAction;
        /// <summary>
        /// Minimum local x gap between two gates before the slot pointer first jumps to the
        /// previous gate.
        /// </summary>
        private float _preventOperatorThreshold = 0.5f;
        public System.Action OnScoreChangedAction;

        public float BonusSpeed
        {
            get => bonusSpeed;
        }

        private void Awake()
        {
            // Set before any Start runs, so other scripts can reach this player from their own
            // Start.
            Instance = this;
        }

        private void OnEnable()
        {
            // Both subscriptions are undone in OnDisable, so a disabled player gets no taps or
            // gate signals.
            EventLibrary.OnFirstTapHappened += OnFirstTap;
            GameSignals.Instance.OnOperatorComplete.AddListener(OnOperatorComplete);
        }

        private void OnDisable()
        {
            EventLibrary.OnFirstTapHappened -= OnFirstTap;
            GameSignals.Instance.OnOperatorComplete.RemoveListener(OnOperatorComplete);
        }

        private void OnOperatorComplete(OperatorBase targetOperator)
        {
            // CollectOperator applies its own CanCollectOperator check, so repeated signals inside
            // the lock window are dropped.
            CollectOperator(targetOperator);
        }

        /// <summary>
        /// The first touch starts the run: the UI's level start, the camera and the crowd.
        /// </summary>
        private void OnFirstTap()
        {
            // Set first so that SetTotalValue's lose check is active for anything the following
            // calls trigger.
            IsGameStarted = true;
            UIManager.LevelStarted();
            OnGameStarted();
            playerHolder.StartMoving();
        }

        private void Start()
        {
            _playerCameraPosition = playerHolder.CameraFollow.localPosition;
            
            // The main collectable is spawned only when LevelManager holds no MainPlayerReference;
            // the methods below read MainCollectable freely, so it has to be set before the run
            // starts.
            if (!LevelManager.MainPlayerReference) MainCollectable = this.SpawnCollectablePlayer();
            // With firstLevelOnly true this spawn only happens on the first level (LevelIndex 0).
            SpawnPlayer(AdditionalStartValue, true);
        }

        /// <summary>
        /// The main collectable sits on the first front node and carries the crowd's total.
        /// </summary>
        private CollectablePlayer SpawnCollectablePlayer()
        {
            var node = frontCollectableHolderPointsList[0];
            // Spawned as a child of the node so it moves with the crowd's first position.
            var main = Instantiate(collectablePlayerPrefab, node.transform);
            main.CollectableHolderPoint = node;
            // The currently selected costume and accessory from CosmeticManager are applied at
            // spawn.
            main.ChangeCostume(CosmeticManager.Instance.GetCurrentCostumeData().CosmeticBlueprint);
            main.ChangeAcc(CosmeticManager.Instance.GetCurrentAccessoryData().CosmeticBlueprint);
            return main;
        }

        /// <summary>
        /// Sets the crowd's total; a run whose total falls to zero is lost.
        /// </summary>
        public void SetTotalValue(long value)
        {
            // The value is stored and listeners are told before the lose check, so UI sees the
            // zero before the death path starts.
            MainCollectable.SetTotalValue(value);
            OnTotalValueChangedAction?.Invoke();
            // Only a non-positive total in a started run loses. Clearing IsGameStarted right after
            // makes a second zero during the death animation return here without starting another
            // death.
            if (value > 0 || !IsGameStarted) return;
            IsGameStarted = false;
            playerHolder.StopMoving();
            // The death variant of LoseCollectableStack plays the crowd's collapse and schedules
            // OnLose.
            LoseCollectableStack(MainCollectable, useDeathAnimation: true);
        }

        /// <summary>
        /// A touched stack joins the crowd and its value joins the total.
        /// </summary>
        public void AddAndReorder(CollectableStack collectableStack, bool isFirst)
        {
            CollectedCollectableStacksList.Add(collectableStack);
            EarnCollectableStack(collectableStack);
            // The stack's value is added to the current total, e.g. total 10 and stack 5 give 15.
            SetTotalValue(MainCollectable.Value + collectableStack.Value);
        }

        /// <summary>
        /// canCut is passed through to LoseCollectableStack, where false moves the travel target
        /// one node further.
        /// </summary>
        public void RemoveFromStack(CollectableStack collectableStack, bool canCut = true) => LoseCollectableStack(collectableStack, canCut: canCut);

        /// <summary>
        /// A knocked-off stack that touches the player again is lost for good.
        /// </summary>
        public void RemoveFromStackOnInteract(CollectableStack collectableStack)
        {
            // Removed from the list and killed directly, with none of the crowd travel that
            // LoseCollectableStack plays.
            CollectedCollectableStacksList.Remove(collectableStack);
            collectableStack.Kill();
        }

        /// <summary>
        /// Empties only the list; crowd nodes and the total are left as they are.
        /// </summary>
        public void RemoveFromStackOnClear() => CollectedCollectableStacksList.Clear();

        public void Reorder() => ReorderCollectableStacks();

        /// <summary>
        /// An obstacle stuns the player and costs the crowd's last stack, or the run when no stack
        /// is left.
        /// </summary>
        public void OnStun(bool isStun, float value)
        {
            // Stunning is optional; losing a stack or the run happens either way.
            if (isStun) StunPlayer(value);
            // The predicate uses Unity's object truth test, so destroyed or null entries are
            // skipped and the last live stack is taken. With none left, the total goes to zero,
            // which loses a started run.
            var lastStack = CollectedCollectableStacksList.FindLast(s => s);
            if (lastStack) lastStack.RemoveFromPlayerOnInteract();
            else SetTotalValue(0);
        }

        /// <summary>
        /// The finish line starts the bonus run.
        /// </summary>
        public void Finish() => OnBonusStarted();

        /// <summary>
        /// A door that triggers everything collects every stack still on the track.
        /// </summary>
        public void TriggerAll() => CollectAllColors(MainCollectable);

        public void CollectAllColors(CollectableStack collectable)
        {
            // Scans every CollectableStack in the scene on each call; only stacks that can still
            // be interacted with and cannot hit the player are pulled in.
            foreach (var stack in FindObjectsOfType<CollectableStack>().Where(s => s.CanInteract && !s.CanHitPlayer))
            {
                // Cleared before AddToPlayer so the same stack cannot be picked up twice.
                stack.CanInteract = false;
                stack.AddToPlayer();
            }
        }

        /// <summary>
        /// A door that drops everything leaves only the main collectable's own value.
        /// </summary>
        public void OutAll(CollectableStack collectable)
        {
            // Only the list is emptied before the total drops to the main collectable's
            // CollectPoint; if that is zero during a run, SetTotalValue starts the death path.
            CollectedCollectableStacksList.Clear();
            SetTotalValue(MainCollectable.CollectPoint);
        }

        /// <summary>
        /// Adds to LastScore 0.2 seconds after it is started; as an iterator it must be run through
        /// StartCoroutine.
        /// </summary>
        private IEnumerator DelayedScore(long value)
        {
            yield return new WaitForSeconds(0.2f);
            LastScore += value;
            OnScoreChangedAction?.Invoke();
        }

        public void SpawnPlayer(long startValue, bool firstLevelOnly)
        {
            // One-based level number, e.g. LevelIndex 0 gives 1.
            var levelIndex = LevelManager.LevelIndex + 1;
            
            // We are doing this in case level play count is 1 and we should have only 1 main player
            if (levelIndex > 1 && firstLevelOnly) return;
            
            // Spawn data gets 2 on every level number divisible by LevelRequirement, otherwise 1,
            // e.g. with a requirement of 3, levels 3 and 6 get 2.
            var data = new PlayerSpawnData(startValue, levelIndex % CurrentLevel.LevelSettingsSo.LevelRequirement == 0 ? 2 : 1);
            
            playerHolder.SmokePs.Play();
            // The forward radius grows with CollectablePopDistancePower, e.g. a power of 1 gives
            // radius 4 and, after the divide by 1.2, a forward offset within about ±3.33; the side
            // offset stays within about ±1.67.
            var rdmForwardOffset = Random.insideUnitCircle * (2.0f + CurrentLevel.LevelSettingsSo.CollectablePopDistancePower * 2.0f);
            var rdmSideOffset = Random.insideUnitCircle * 2.0f;
            var forwardOffset = rdmForwardOffset.y / 1.2f;
            var sideOffset = rdmSideOffset.x / 1.2f;

            var dir = (transform.forward * forwardOffset + transform.right * sideOffset);

            // The y part is dropped so the spawn lands at the player's height.
            var pos = transform.position + new Vector3(dir.x, 0, dir.z);
            var spawnedPlayer = ScriptableObjectDatabase.Instance.CollectablePlayerManagerSo.SpawnPlayer(data, pos, Quaternion.identity);
            var trans = spawnedPlayer.transform;
            // One jump of height 1 over 0.6 seconds; the scale is set to
            // CollectableHolderPoint.CollectableScale only when the jump ends.
            trans.DOLocalJump(pos, 1.0f, 1, 0.6f).SetDelay(0).SetEase(Ease.Linear)
                .OnComplete(() => trans.localScale = CollectableHolderPoint.CollectableScale);
            // Registered with the pool so it is part of the active players the crowd code
            // iterates.
            CollectablePoolManager.Instance.AddPlayer(spawnedPlayer);
        }

        public void OnGameStarted()
        {
            CameraManager.SetAllFollowTarget(playerHolder.CameraFollow);
            MainCollectable.OnGameStarted();
            // In this file AnimState 0 is used for idle, 1 for running, 2 for the rush and 3 for
            // death.
            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 0);
            playerHolder.StartParticle.Play();
            playerHolder.DustParticle.Play();
            // The main music starts together with the camera and start particles at the first tap.
            AudioManager.PlayMusic("main_sound");
        }

        public void PlayDeathAnim()
        {
            // Hides every pooled crowd member at once by disabling their common parent.
            CollectablePoolManager.Instance.PlayersListParent.gameObject.SetActive(false);
            MainCollectable.DeathFx.Play();
            MainCollectable.DeathSmokeFx.Play();
            
            // Both trails stop emitting so the death effect leaves no streak.
            MainCollectable.TrailRenderer.emitting = false;
            playerHolder.TrailRenderer.emitting = false;
            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 3);
        }

        public void PlayRushAnim()
        {
            // Hides the crowd for the rush, just as the death animation does.
            CollectablePoolManager.Instance.PlayersListParent.gameObject.SetActive(false);
            MainCollectable.RushFx.Play();
            
            MainCollectable.TrailRenderer.emitting = false;
            playerHolder.TrailRenderer.emitting = false;
            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 2);
        }

        public void PlayCollectAnim()
        {
            MainCollectable.BoingFx.Play();
        }
        
        public void PlayIdleAnim()
        {
            // Brings the pooled crowd back after a death or rush hid it.
            CollectablePoolManager.Instance.PlayersListParent.gameObject.SetActive(true);
            MainCollectable.TrailRenderer.emitting = false;
            playerHolder.TrailRenderer.emitting = false;
            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 0);
        }

        public void PlayRunAnim()
        {
            CollectablePoolManager.Instance.PlayersListParent.gameObject.SetActive(true);
            // Trails are on only while running; the other animation methods switch them off.
            MainCollectable.TrailRenderer.emitting = true;
            playerHolder.TrailRenderer.emitting = true;
            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 1);
        }

        public void UpgradeValueLevel(int targetValue)
        {
            // For each crowd position only the result for its last child counts, because
            // TryGetComponent overwrites pStack on every pass and leaves it null when that child
            // has no stack.
            foreach(var collectable in CollectableHolderPoint.PlayersTransformsList)
            {
                var childCount = collectable.childCount;
                if (childCount == 0) continue;
                CollectableStack pStack = null;
                for(var i = 0; i < childCount; i++)
                    collectable.GetChild(i).gameObject.TryGetComponent<CollectableStack>(out pStack);

                // Stacks already at the target are left alone; only differing ones are upgraded.
                if (pStack && pStack.Value == targetValue) continue;
                if (pStack) pStack.UpgradeStack(targetValue);
            }
        }

        public void UpgradeIncome(int targetValue)
        {
            // Skipped when there is no main collectable yet.
            if (MainCollectable)
                MainCollectable.UpdateMainCollectableValueLevel();
        }
        
        /// <summary>
        /// The crowd stops at once and picks its speed up again.
        /// </summary>
        public void StunPlayer(float value = 0)
        {
            // Speed drops to zero and the Bonk trigger plays the hit reaction.
            SpeedController.Instance.SpeedInPercent(0);
            playerHolder.AnimatorController.SetTrigger("Bonk");
        }
        
        public void SetFriction(float percentile, float backToSpeed, bool backToZeroFriction = true)
        {
            // After 2.7 seconds either the tweens with id 6987 are killed or speed is set to
            // backToSpeed.
            DOVirtual.DelayedCall(2.7f, () =>
            {
                if (backToZeroFriction)
                {
                    DOTween.Kill(6987);
                }
                else
                {
                    SpeedController.Instance.SpeedInPercent(backToSpeed);
                }
            });
        }

        public float GetTotalValueInverseLerp()
        {
            // Maps the total from 2..90000 onto 1..5, clamped, e.g. 45001 sits halfway and gives
            // 3.
            return 1.0f + 4.0f * Mathf.InverseLerp(2.0f, 90000f, MainCollectable.Value);
        }
        
        public void CollectToTotal(CollectableStack targetStack, bool isAdd = true, bool isEnemy = false)
        {
            // Added to the list at launch, before the projectile lands and OnCollectFinished
            // destroys the stack's object.
            CollectedCollectableStacksList.Add(targetStack);
            
            var trailProjectile = ScriptableObjectDatabase.Instance.ParticleManagerSo.SpawnCollectableTrailProjectile();

            var startPoint = targetStack.transform.position + Vector3.up * 0.2f + Vector3.forward * 0.1f;
            var endPoint = MainCollectable.transform.position + Vector3.up * 1.0f;
            
            // The arc's control point lies three quarters of the way to the main collectable,
            // lifted 1 and shifted 0.3 right. MainCollectable.FirstCollectableNode is read inside
            // the callback, so the node current at landing is used.
            trailProjectile.SpawnProjectile3(startPoint, endPoint, (startPoint * 0.25f) + (endPoint * 0.75f) + Vector3.right * 0.3f + Vector3.up, 20, 0.4f, () => OnCollectFinished(targetStack, MainCollectable.FirstCollectableNode, isAdd, isEnemy), Ease.Linear);
        }

        private void OnCollectFinished(CollectableStack targetStack, CollectableHolderPoint firstNode, bool isAdd = true, bool isEnemy = false)
        {
            var count = firstNode.transform.childCount;
            // Walks the first node's children from last to first; each child that has a
            // CollectableStack gains or loses the target's value and gets its own floating text.
            for (var i = count - 1; i >= 0; i--)
            {
                if (!firstNode.transform.GetChild(i).gameObject.TryGetComponent<CollectableStack>(out var firstCollectable)) continue;
                
                if (isAdd)
                    firstCollectable.IncreaseTotalValue(targetStack.Value);
                else
                    firstCollectable.DecreaseTotalValue(targetStack.Value);

                // The long value is cast to int for the text particle.
                ScriptableObjectDatabase.Instance.ParticleManagerSo.CollectTextParticlesSo.SpawnParticle((int)targetStack.Value, isAdd, isEnemy, true, transform.position + Vector3.up * 2.5f + Vector3.forward * 2.0f);
            }

            // The stack object is destroyed once every child has been updated.
            Destroy(targetStack.gameObject);
        }
        
        public void CollectOperator(OperatorBase targetOperator)
        {
            if (!CanCollectOperator) return;
            // The lock is taken before any tweens start, so a second gate signal arriving during
            // the animation is ignored.
            PreventMultipleOperator();
            
            // OverSize sets both how far the gate rises and its scale, e.g. 2 raises it 2 units
            // and scales it to 2.
            var scaleUpVec = targetOperator.OperatorData.OverSize;
            // Start by moving up
            targetOperator.transform.DOMove(targetOperator.transform.position + Vector3.up * scaleUpVec, 0.5f);
 
            // Then scale up
            targetOperator.transform.DOScale(Vector3.one * scaleUpVec, 0.3f);
            
            var pos = new Vector3(targetOperator.transform.position.x, 0.1f, targetOperator.transform.position.z);
            // firstNode is the crowd node behind the gate at ground height; secondNode is looked
            // up from a point 100 units further along z.
            var firstNode = playerHolder.HighLightCrowd.GetBackRelativeCollectableNode(pos);
            var secondNode = playerHolder.HighLightCrowd.GetBackRelativeCollectableNode(firstNode.transform.position + new Vector3(0, 0, 100f));

            _operatorAdditionalDistance = targetOperator.AdditionalSpawnDistance;
            // The crowd offset is applied only for gates with a meaningful extra distance that is
            // shorter than the gap between the two nodes plus 1.
            if (_operatorAdditionalDistance > 0.1f)
            {
                var distance = (firstNode.transform.position - secondNode.transform.position).magnitude + 1.0f;
                if (_operatorAdditionalDistance < distance)
                    playerHolder.HighLightCrowd.CollectOperatorOffset(secondNode, _operatorAdditionalDistance);
            }
            
            bool rightSide;
            // Multiply gates go to the left slot and division gates to the right; any other type
            // picks a side by comparing the node's local x with the gate's.
            if (targetOperator.ValueOperatorType == OperatorBase.OperatorType.X)
                rightSide = false;

            else if (targetOperator.ValueOperatorType == OperatorBase.OperatorType.Division)
                rightSide = true;

            else
                rightSide = firstNode.transform.localPosition.x > targetOperator.transform.localPosition.x;

            var relativePointOfOperator = rightSide
                ? CollectableData.RightRelative
                : CollectableData.LeftRelative;

            // The gate is placed off the first node by half its OverSize sideways and a full
            // OverSize along z, in the direction chosen above.
            var position = firstNode.transform.position + new Vector3(
                relativePointOfOperator.x * (targetOperator.OperatorData.OverSize / 2),
                0,
                relativePointOfOperator.y * (targetOperator.OperatorData.OverSize));
            
            // Parented to the node only after the move ends, so the move runs in world space.
            targetOperator.transform.DOMove(position, 0.5f).OnComplete(() => targetOperator.transform.SetParent(firstNode.transform));
            
            // The result is computed from the current total before Operate applies the gate.
            var finalOp = targetOperator.DoOperatorTypeAction(MainCollectable.Value);
            
            var initialScale = targetOperator.transform.localScale;
            // Gates that change the total hold longer, e.g. an extra distance of 4 gives 0.6
            // seconds against 0.3 for no change; with no extra distance and no change the hold is
            // zero.
            var holdDuration = finalOp != MainCollectable.Value ? 0.1f + _operatorAdditionalDistance * 0.125f :
                _operatorAdditionalDistance * 0.075f;
            
            // During the hold the gate's y scale follows the curve on top of its starting scale.
            DOVirtual.Float(0f, 1f, holdDuration, pNewValue =>
            {
                var curveValue = jumpPowerCurve.Evaluate(pNewValue);
                targetOperator.transform.localScale = initialScale + (Vector3.up * curveValue / 2);
            });

            DOVirtual.DelayedCall(holdDuration, () =>
            {
                // Runs after the hold, so the merge starts only once the pulse has finished.
                MergeTween(targetOperator, _operatorAdditionalDistance, secondNode, firstNode);
                targetOperator.Operate(MainCollectable, targetOperator.MergeCollectable);
                // The gate has already changed the total by now; calling SetTotalValue notifies
                // listeners and loses the run if the result is zero or less.
                SetTotalValue(MainCollectable.Value);
                LastScore = finalOp;
                
                OnScoreChangedAction?.Invoke();
            });
        }

        private void MergeTween(OperatorBase targetOperator, float adjustOffset, CollectableHolderPoint secondNode, CollectableHolderPoint firstNode)
        {
            var localPos = targetOperator.transform.localPosition;
            // The gate is lifted to local y 4 on its own node.
            localPos = new Vector3(localPos.x, 4, localPos.z);

            // x and y grow from the gate's y scale as it stood when the merge began; z is kept.
            var initialScaleValue = targetOperator.transform.localScale.y;

            DOVirtual.Float(0, 1, 0.15f, pNewValue =>
            {
                var yOff = jumpPowerCurve.Evaluate(pNewValue) / 2;
                // Grows from the scale at the merge's start, tracking the curve value.
                targetOperator.transform.localScale = new Vector3(initialScaleValue + yOff, initialScaleValue + yOff, targetOperator.transform.localScale.z);
            });

            // The climb starts after a delay that grows with the extra distance and uses InExpo,
            // so it is slow at first and fast at the end.
            DOVirtual.DelayedCall(adjustOffset * 0.125f, () =>
            {
                targetOperator.transform.DOLocalMove(localPos, 0.35f + _operatorAdditionalDistance * 0.125f).SetDelay(0).SetEase(Ease.InExpo);
            });

            // Called right away, not when the tweens finish, so crowd travel and slot pointer
            // movement run alongside the merge.
            OnOperationFinished(targetOperator, firstNode, secondNode);
        }

        private void OnOperationFinished(OperatorBase targetOperator, CollectableHolderPoint firstNode, CollectableHolderPoint secondNode)
        {
            // Gates without an extra distance travel a fixed 20.
            var travelDistance = _operatorAdditionalDistance > 0.1f ? _operatorAdditionalDistance : 20f;
            var speed = targetOperator.BaseOperatorSpeed;
            
            if (_operatorAdditionalDistance > 0.1f)
            {
                // Check distance
                var firstNodePosition = firstNode.transform.position;
                var secondNodePosition = secondNode.transform.position;
                // Horizontal gap between the nodes, measured on x and z only, plus 1.
                var distance = new Vector2(firstNodePosition.x - secondNodePosition.x, firstNodePosition.z - secondNodePosition.z).magnitude + 1.0f;
                
                // When the nodes are closer than the travel distance, the speed is recalculated
                // from the real gap so the crowd does not overshoot.
                if (distance < travelDistance)
                    speed = VelocityHelper.CalculateSpeed(distance, 20.0f, 6.0f);
            }
            // The gate's own OnOperationFinished is passed in to run when the crowd travel
            // completes.
            playerHolder.HighLightCrowd.OperatorExecuteTravelTo(
                secondNode, 
                3.0f, 
                15.0f, 
                new []{2.0f, travelDistance}, 
                2.0f, 
                travelDistance, 
                20.0f, 
                1.5f, 
                10.0f, 
                speed, 
                15.0f, 
                2.0f,
                targetOperator.OnOperationFinished,
                queryOperator: false);

            // When this gate is more than the threshold sideways from the previous one, the
            // pointer first moves over the previous gate.
            if (_lastOperator != null && (_preventOperatorThreshold < Mathf.Abs(targetOperator.transform.localPosition.x - _lastOperator.transform.localPosition.x)))
            {
                var sm = CurrentLevel.SlotMachineManager;
                // Pointer targets sit 3 units to the right of the gate's local x.
                var dir = _lastOperator.transform.localPosition + new Vector3(3.0f, 0, 0);
                var pos = transform.position + new Vector3(dir.x, 0, dir.z);
                sm.MoveSlotPointer(pos, _operatorAdditionalDistance);
            }
            
            var myDir = targetOperator.transform.localPosition + new Vector3(3.0f, 0, 0);
            var myPos = transform.position + new Vector3(myDir.x, 0, myDir.z);

            // From the second gate on, the pointer moves to this gate in a time set by the x gap
            // between the two gates.
            if (_lastOperator != null)
            {
                var t = SlotMachineManager.CalculateOperateTime(targetOperator.transform.localPosition.x,
                    _lastOperator.transform.localPosition.x,
                    4.0f);

                CurrentLevel.SlotMachineManager.MoveSlotPointerTo(myPos, t);
                CurrentLevel.SlotMachineManager.IndicatorNetParticle.Play();
            }
            
            // Stored last so the next gate compares against this one.
            _lastOperator = targetOperator;

            // Each gate's sound plays at a varied pitch.
            AudioManager.PlaySound("collect_op", Random.Range(0.9f, 1.25f));
            CurrentLevel.SlotMachineManager.RefreshSlotOperateCount();
        }

        public void EarnCollectableStack(CollectableStack collectableStack)
        {
            // Lifted by its own offset before the crowd pulls it in.
            collectableStack.transform.position += Vector3.up * collectableStack.PositionUpOffset;
            var position = playerHolder.MeshRenderer.transform.position + Vector3.up * 4.0f;
            // The stack is sent toward a point 4 units above the holder mesh.
            playerHolder.HighLightCrowd.EarnCollectable(collectableStack, position, 0, 10);
            collectableStack.OnAdded(playerHolder.HighLightCrowd.HighLightCollectableStackColor, playerHolder.StunColor);
            
            // The stun marker is shown larger while the crowd highlight is active.
            playerHolder.StunColor.localScale = playerHolder.HighLightCrowd.IsHighlightStarted ? 1.25f * Vector3.one : Vector3.one;
            
            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 0);
        }
        
        /// <summary>
        /// Removes a stack from the crowd and sends the nodes behind it travelling to close the
        /// gap. cont, canCut and destroyFirst change which node is the target and what happens at
        /// the end; useDeathAnimation turns this into the lose sequence.
        /// </summary>
        public void LoseCollectableStack(CollectableStack targetCollectable, bool destroyFirst = false, bool canCut = true, bool cont = false, bool reorder = true, bool useDeathAnimation = false, bool finishWin = false)
        {
            AudioManager.PlaySound("lose_collectable_merge");
            
            // Crowd size before removal, so the change can be measured afterwards.
            var lastCount = playerHolder.HighLightCrowd.ActiveCrowdCount;
            // Check Back Relative Points Count
            var startBackRelativeCollectableNode = playerHolder.HighLightCrowd.GetBackRelativeCollectableNode(targetCollectable.CollectableHolderPoint.transform.position);
            
            // With cont the gap is 1 (1.1 cast to int). Otherwise it is the node's index in
            // PlayersTransformsList, plus 1 when canCut is false, e.g. index 3 gives the node
            // three siblings earlier. A node missing from the list gives -1.
            var startToEndDifferenceDistance = cont ? 1.1f : System.Array.FindIndex(CollectableHolderPoint.PlayersTransformsList, x => x == startBackRelativeCollectableNode.transform) + (canCut ? 0 : 1);
            
            // The sibling index must not drop below zero, otherwise GetChild throws.
            var secondNode = startBackRelativeCollectableNode.transform.parent.GetChild(startBackRelativeCollectableNode.transform.GetSiblingIndex() - (int)startToEndDifferenceDistance)
                .GetComponent<CollectableHolderPoint>();
            
            var endBackRelativeCollectableNode = playerHolder.HighLightCrowd.GetBackRelativeCollectableNode(secondNode.transform.position);

            // The returned duration also sets the death travel speed and the OnLose delay.
            var removeDuration = targetCollectable.OnRemoved(destroyFirst);
            
            // If it is last targetCollectable, return
            if (playerHolder.HighLightCrowd.ActiveCrowdCount <= 1 && destroyFirst) return;
            
            // Remove From Crowd After Getting All Back Nodes
            playerHolder.HighLightCrowd.RemoveCollectable(targetCollectable);
            // Removed after all back nodes were found above, since those lookups rely on the stack
            // still being in the crowd.
            CollectedCollectableStacksList.Remove(targetCollectable);

            // Negative when the crowd shrank, e.g. -1 for a single removal.
            var crowdCountChange = playerHolder.HighLightCrowd.ActiveCrowdCount - lastCount;
            // Example: a node at InListPositionIndex 3 gives an offset scale of 6; with the death
            // animation and crowdCountChange of -1 it gives -6.
            var travelOffsetScale = (useDeathAnimation ? (3.0f * crowdCountChange) : endBackRelativeCollectableNode.InListPositionIndex) * 2.0f;
            // Trigger Travel For All Queue
            
            playerHolder.HighLightCrowd.ExecuteTravelTo(
                secondNode, 
                0f, 
                20f, 
                new []{0.0f, travelOffsetScale}, 
                2.0f, 
                travelOffsetScale, 
                10f, 
                0.25f, 
                20f, 
                useDeathAnimation ? removeDuration * 3.5f : 35f, 
                2.0f,
                reorder: reorder,
                queryOperator: false,
                onComplete:
                delegate
                {
                    // The death path always ends with no active crowd members; finishWin also
                    // resets every node and the animation.
                    if (useDeathAnimation)
                    {
                        if (finishWin)
                        {
                            secondNode.ResetAllInactiveAndRemoveChilds();
                            playerHolder.HighLightCrowd.ResetAllCollectableNodes();
                            playerHolder.HighLightCrowd.ActiveCrowdCount = 0;
                            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 0);
                            return;
                        }
                        
                        secondNode.ResetAllInactiveAndRemoveChilds();
                        
                        playerHolder.HighLightCrowd.ActiveCrowdCount = 0;
                    }
                    else
                    {
                        // A run ends when a continued cut reaches the node at index 0; otherwise,
                        // unless finishing a win, the run resumes.
                        var isGameEnds = cont && secondNode.InListPositionIndex == 0;
                        
                        if (isGameEnds)
                        {
                            AudioManager.PlaySound("lose_game");
                        }
                        else if (!finishWin)
                        {
                            // Setting IsGameStarted again lets the next zero total trigger a loss.
                            IsGameStarted = true;
                            AudioManager.PlaySound("lose_collectable");
                        }
                        
                        // Reset all nodes and remove inactive nodes
                        secondNode.ResetAllInactiveAndRemoveChilds();
                        
                        // A finishWin with cont clears the whole crowd. Otherwise, unless the
                        // first stack was destroyed, the crowd re-forms after 0.1 seconds at a
                        // random pace between -0.35 and 0.65.
                        if (finishWin && cont)
                        {
                            secondNode.ResetAllInactiveAndRemoveChilds();
                            playerHolder.HighLightCrowd.ResetAllCollectableNodes();
                            playerHolder.HighLightCrowd.ActiveCrowdCount = 0;
                            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 0);
                        }
                        else if (!destroyFirst)
                        {
                            var velocity = Random.Range(0.2f, 0.5f);
                            DOVirtual.DelayedCall(0.1f, () => 
                                playerHolder.HighLightCrowd.ReorderingSelfTravels(0.15f + Random.Range(-velocity, velocity)));
                        }
                    }

                    // With destroyFirst, values are redistributed among the remaining stacks after
                    // the travel.
                    if (destroyFirst) ReorderCollectableStacks();
                }, 
                onEachComplete: delegate
                {
                    // Reset current node if there is no child and set if not play bonk
                    var currentStackHolder = startBackRelativeCollectableNode;

                    // Runs per travelling member; during a win, once the start node is empty, only
                    // the Bonk reaction plays.
                    if (!useDeathAnimation && finishWin && currentStackHolder.transform.childCount == 0)
                    {
                        Debug.Log("WIN2");
                        if (endBackRelativeCollectableNode == null) return;

                        // We Should Play Collect-End Animation
                        if (isActiveAndEnabled) playerHolder.AnimatorController.SetTrigger("Bonk");
                        return;
                    }

                    // Reset For Death Animation
                    if (!useDeathAnimation)
                    {
                        // Reset current node if there is no child and set if not play bonk
                        if (currentStackHolder.transform.childCount == 0)
                            currentStackHolder.ResetNode();
                        else if (isActiveAndEnabled)
                            playerHolder.AnimatorController.SetTrigger("Bonk");
                    }
                } ,
                ignoreCultureCurve: useDeathAnimation);

            // OnLose fires when the death travel ends, e.g. a remove duration of 0.4 gives 1.4
            // seconds.
            if (useDeathAnimation)
                DOVirtual.DelayedCall(removeDuration * 3.5f, () => OnLose());
        }

        /// <summary>
        /// Gives every stack under a shared node the value of that node's first stack, then
        /// retargets the camera and plays the boing wave.
        /// </summary>
        private void ReorderCollectableStacks()
        {
            // Reorder All Values
            foreach (var node in CollectableHolderPoint.NodeListPerIndex)
            {
                var childCount = node.transform.childCount;
                // Nodes holding one child or none have nothing to equalise.
                if (childCount <= 1) continue;

                var hp = node.GetComponentInChildren<CollectableStack>().CollectableHolderPoint;

                var cc = 0;
                foreach (var s in CollectablePoolManager.Instance.ActivePlayersList)
                {
                    var target = s.GetComponentInChildren<CollectableStack>().CollectableHolderPoint == hp;
                    if (target) cc++;
                }

                // Gates merged into the node are among its children; only stacks are revalued.
                for (var i = 1; i < childCount; i++)
                    if (node.transform.GetChild(i).TryGetComponent(out CollectableStack childStack))
                        childStack.SetTotalValue(hp.GetComponentInChildren<CollectableStack>().Value);
            }
            
            // The camera is pointed at the player's follow point again after the reorder.
            CameraManager.SetAllFollowTarget(playerHolder.CameraFollow);
            
            // Play Boing-Pop Effects To All Players
            BoingAllCollectableStacks();
        }

        private void BoingAllCollectableStacks()
        {
            DOTween.Kill(10111);
                
            // Boing-Pop All Stack Holders By Their Values In Differences In A Wave Movement
            foreach (var pNode in CollectableHolderPoint.NodeListPerIndex)
            {
                // Takes the first CollectableStack under the node.
                var pStack = pNode.GetComponentInChildren<CollectableStack>();
                // Nodes without a stack are skipped.
                if (!pStack) continue;
                
                // Front nodes rise 1 and far ones up to 2, e.g. index 5 or lower gives 1, 15 gives
                // 1.5 and 25 or more gives 2; the tween then brings the stack back to its original
                // height.
                var v = 2.0f - Mathf.InverseLerp(25.0f, 5.0f, pNode.InListPositionIndex) * 1.0f;
                var d = (0.05f * pNode.InListPositionIndex) + Random.Range(-0.025f, 0.025f);
                pStack.transform.localPosition = new Vector3(pStack.transform.localPosition.x, pStack.transform.localPosition.y + v, pStack.transform.localPosition.z);
                
                // Each stack's sequence id is its instance id plus a fixed offset, so the previous
                // boing on the same stack is killed before the new one starts.
                DOTween.Kill(pStack.GetInstanceID() + 2654153);
                var stackTransform = pStack.transform;
                var localPosition = stackTransform.localPosition;
                var localPosOffsetVec = new Vector3(localPosition.x, localPosition.y - v, localPosition.z);

                // Every part is delayed by index times 0.0155 plus a little jitter, so the pop
                // runs as a wave from front to back, e.g. index 10 starts after about 0.155 to
                // 0.171 seconds.
                DOTween.Sequence().SetId(pStack.GetInstanceID() + 2654153)
                    .Join(
                        stackTransform
                            .DOScale(1.0f / 2.0f, 0.15f)
                            .SetDelay(pNode.InListPositionIndex * 0.0155f + Random.Range(0.0f, 0.0155f))
                            .SetLoops(2, LoopType.Yoyo)
                            .SetEase(Ease.InOutFlash))
                    .Join(
                        stackTransform
                            .DOLocalMove(localPosOffsetVec, 0.15f)
                            .SetDelay(pNode.InListPositionIndex * 0.0155f + Random.Range(0.0f, 0.0155f)))
                    .Join(
                        stackTransform
                            .DOScale(new Vector3(-0.24f, 1.25f, 0.24f), 0.2f)
                            .SetDelay(pNode.InListPositionIndex * 0.0155f + Random.Range(0.0f, 0.0155f))
                            .SetLoops(2, LoopType.Yoyo)
                            .SetEase(Ease.InOutFlash))
                    .Join(
                        pStack
                            .GetComponentInChildren<CollectableStack>()
                            .ColorBackground(pNode.InListPositionIndex * 0.0155f + Random.Range(0.0f, 0.0155f)));
            }
        }

        public void OnBonusStarted()
        {
            // Clears the stun marker's highlight size before the bonus highlight starts.
            playerHolder.StunColor.localScale = Vector3.one;
            playerHolder.HighLightCrowd.StartHighLight();
            
            // Reset Player Values
            IsBonusStarted = true;
            
            // The main collectable is switched off and all nodes reset before speeding up, so the
            // bonus starts from an empty crowd.
            MainCollectable.DisableMainCollectable();
            playerHolder.HighLightCrowd.ResetAllCollectableNodes();
            
            SpeedController.Instance.SpeedInPercent(bonusSpeed);
            
            PlayRushAnim();
            // The pool retreats to the bonus index shifted by the main collectable's forward
            // offset.
            CollectablePoolManager.Instance.RetreatByIndex(ReferenceSO.Instance.CollectableBonusIndex + MainCollectable.BonusForwardOffset);
        }

        public void OnWin()
        {
            playerHolder.StopMoving();
            // Speed is reset to 1 after the holder stops.
            SpeedController.Instance.SpeedInPercent(1);
            
            playerHolder.StunColor.localScale = Vector3.one;
            UIManager.ExecuteCollectX70Anim();
            
            // The win payout starts 0.25 seconds after the collect animation begins.
            DOVirtual.DelayedCall(0.25f, () =>
            {
                DelayWin();
            });
        }

        private void DelayWin()
        {
            playerHolder.HighLightCrowd.ResetAllCollectableNodes();

            // Stop Bring Value Anim
            var number = CurrentLevel.LevelSettingsSo.Number;
            // The level's Number is converted to a long and compared with the main total to set
            // the flight time.
            var firstPlayerCollectableValue = System.Convert.ToInt64(number);
            // The projectile flight time depends on the main value against the level's Number, and
            // the final UI opens when it lands.
            var t = MainCollectable.Value.GetTimeForStackPerAmount6(firstPlayerCollectableValue);

            // Starts from the last highlight node, so that list must not be empty.
            var position = playerHolder.HighLightCrowd.HighLightCollectableNodesList[^1].transform.position;
            
            var trailProjectile = ScriptableObjectDatabase.Instance.ParticleManagerSo.SpawnCollectableTrailProjectile();
            var trailParticleTransform = trailProjectile.transform;
            trailParticleTransform.position = position + new Vector3(0, 0.1f, 0);

            trailProjectile.SpawnProjectile(transform.position + new Vector3(0, 0.1f, 0), t);
            // The final UI opens after the same time t that the projectile flies.
            DOVirtual.DelayedCall(t, ShowFinalUI);
        }
        
        private void ShowFinalUI()
        {
            playerHolder.StunColor.localScale = Vector3.one;
            // Clears the crowd again before the win fires, since the win can arrive while members
            // are still active.
            playerHolder.HighLightCrowd.ResetAllCollectableNodes();
            playerHolder.HighLightCrowd.ActiveCrowdCount = 0;
            
            CurrentLevel.FireLevelWinCase();
            UIManager.LoadWin();
            PlayIdleAnim();
            // The main collectable is shown again in case the bonus switched it off.
            MainCollectable.gameObject.SetActive(true);
            playerHolder.TrailRenderer.emitting = false;
        }

        private void DelayLose()
        {
            playerHolder.HighLightCrowd.ResetAllCollectableNodes();

            // Stop Bring Value Anim
            var number = CurrentLevel.LevelSettingsSo.Number;
            var firstPlayerCollectableValue = System.Convert.ToInt64(number);
            // Same timing as DelayWin, but the projectile ends with the death animation.
            var t = MainCollectable.Value.GetTimeForStackPerAmount6(firstPlayerCollectableValue);
            
            var position = playerHolder.HighLightCrowd.HighLightCollectableNodesList[^1].transform.position;
            
            var trailProjectile = ScriptableObjectDatabase.Instance.ParticleManagerSo.SpawnCollectableTrailProjectile();
            var trailParticleTransform = trailProjectile.transform;
            trailParticleTransform.position = position + new Vector3(0, 0.1f, 0);

            trailProjectile.SpawnProjectile(transform.position + new Vector3(0, 0.1f, 0), t, () => PlayDeathAnim());
            // Revive follows after a fixed 7.5 seconds, whatever the flight time.
            DOVirtual.DelayedCall(7.5f, () =>
            {
                Revive();
            });
        }

        public void OnLose()
        {
            // Open Lose UI
            CurrentLevel.FireLevelFailCase();
            UIManager.ShowFailCase();
        }

        public void Revive()
        {
            // Resets state in an order that ends with movement, so the player is idle and cleared
            // before running again.
            playerHolder.ResetNeon();
            IsBonusStarted = false;
            SpeedController.Instance.SpeedInPercent(1);
            playerHolder.HighLightCrowd.ActiveCrowdCount = 0;
            playerHolder.HighLightCrowd.ResetAllCollectableNodes();
            UIManager.SetTutorialStatus(false);
            UIManager.IsRevived = true;
            playerHolder.CharacterArmor.gameObject.SetActive(true);
            playerHolder.AnimatorController.SetFloat(playerHolder.AnimState, 0);
            PlayIdleAnim();
            
            // The revive particle starts 0.01 seconds later, and the armor shown during revive is
            // hidden after 1 second.
            DOVirtual.DelayedCall(0.01f, () => PlayReviveParticle());
            DOVirtual.DelayedCall(1f, () => playerHolder.CharacterArmor.gameObject.SetActive(false));

            // The run goes on from here with the main collectable's own value.
            UIManager.GameOverPanel.SetActive(false);
            IsGameStarted = true;
            // IsGameStarted is already true, so a CollectPoint of zero ends the run again straight
            // away.
            SetTotalValue(MainCollectable.CollectPoint);
            playerHolder.StartMoving();
        }

        /// <summary>
        /// The smoke, start and dust particles follow half a second after the revive burst.
        /// </summary>
        public void PlayReviveParticle()
        {
            playerHolder.ReviveParticle.gameObject.SetActive(true);
            playerHolder.ReviveParticle.Play();
            DOVirtual.DelayedCall(0.5f, () =>
            {
                playerHolder.SmokePs.Play();
                playerHolder.StartParticle.Play();
                playerHolder.DustParticle.Play();
            });
        }
        
        private void DelayedFallCheck()
        {
            DelayedCollider();
        }

        private void DelayedCollider()
        {
        }

        public void PreventMultipleOperator()
        {
            CanCollectOperator = false;
            
            // The two delays run one after the other, so the lock lasts OperatorReturnDelay plus
            // OperatorPreventionDelay, e.g. 0.5 and 0.3 give 0.8 seconds.
            DOVirtual.DelayedCall(OperatorData.OperatorReturnDelay, () => DOVirtual.DelayedCall(OperatorData.OperatorPreventionDelay, () =>
            {
                EnableOperator();
            }));
        }

        private void EnableOperator()
        {
            CanCollectOperator = true;
        }
        
        private void ResetPlayer()
        {
            // Puts the holder back at a fixed local pose, then moves the root onto the holder's
            // FollowThis point.
            playerHolder.transform.localPosition = new Vector3(13.8f, 14, 12.75f);
            playerHolder.transform.localRotation = Quaternion.Euler(Vector3.zero);
            transform.position = playerHolder.FollowThis.position;
        }
    }
}
