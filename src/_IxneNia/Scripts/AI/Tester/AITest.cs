/*
 * Test component that feeds condition callbacks to the AIController on the same GameObject and
 * provides logging methods marked with AIMethod. Awake caches the components, and Start registers
 * four callbacks by name. The walk and run callbacks read _isRunning and _speed, and the jump
 * callbacks are constant.
 */
using _IxneNia.Scripts.AI;
using _IxneNia.Scripts.Attributes;
using IxneNia.Scripts.AI;

using UnityEngine;

namespace _IxneNia.Scripts.AI.Tester
{
    public class AITest : MonoBehaviour
    {
        

        private bool _isRunning;

        private float _speed;

        Animator animator;
        
        private AIController _aiController;
        private AIAgentMover _mover;
        private AIQueueFollower _queueFollower;
        private AIInteractionHandler _interactionHandler;
        bool _hasWeapon;
        /// <summary>
        /// The AIController is fetched here so that Start can use it; if the GameObject has no
        /// AIController, Start throws a NullReferenceException.
        /// </summary>
        private void Awake()
        {
            animator = GetComponent<Animator>();
            _aiController = GetComponent<AIController>();
        }

        /// <summary>
        /// The controller starts first, so the conditions are set on its own copy of the machine.
        /// </summary>
        private void Start()
        {
            // Each key must match a condition name used by the machine's transitions, or the
            // callback will not guard any transition.
            _aiController.SetCondition("RunToWalk", RunToWalkCondition);
            _aiController.SetCondition("WalkToRun", WalkToRunCondition);
            _aiController.SetCondition("RunToJump", RunToJumpCondition);
            _aiController.SetCondition("JumpToRun", JumpToRunCondition);
        }

        private bool RunToWalkCondition()
        {
            // With _isRunning false and _speed 1.5 this returns true, while at _speed 2 it returns
            // false because the bound is strict.
            return !_isRunning && _speed < 2;
        }
        
        private bool WalkToRunCondition()
        {
            // This needs both the flag and a speed strictly above 0.1, so _speed 0.05 returns
            // false even when _isRunning is true.
            return _isRunning && _speed > 0.1f;
        }

        private bool RunToJumpCondition()
        {
            // Always true, so any transition guarded by this callback is taken whenever its source
            // state is checked.
            return true;
        }

        private bool JumpToRunCondition()
        {
            return true;
        }

        /// <summary>
        /// Marked with AIMethod; each logs that its state ran.
        /// </summary>
        [AIMethod]
        public void Run()
        {
            Debug.Log($"{name}: {nameof(Run)}");
        }
        
        [AIMethod]
        public void Walk()
        {
            Debug.Log($"{name}: {nameof(Walk)}");
        }

        [AIMethod]
        public void Test3()
        {
        }
        [AIMethod]
        public void Test4()
        {
        }
        [AIMethod]
        private void JumpJUUUUUUUMPAway()
        {
            Debug.Log($"{name}: {nameof(JumpJUUUUUUUMPAway)}");
        }
    }
}
