/*
 * Exercises the AI layer in four ways. One test plays the "AITest" scene and reads its log and
 * components. Another builds a visual state machine by hand and steps its conditions one tick at a
 * time. A third hosts a code-made AIController inside the nested Enemy component, whose hook
 * methods append to a log string so the order of enter, tick and exit calls can be read back. The
 * last builds a scene that checks the animation override handler swaps clips. Scene tests go
 * through Play.Start or Engine.Reset, so each test begins from a fresh engine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _IxneNia.Scripts.AI;
using _IxneNia.Scripts.AI.AIStates;
using _IxneNia.Scripts.AI.Transitions;
using _IxneNia.Scripts.Attributes;
using Host;
using IxneNia.Scripts.AI;
using IxneNia.Scripts.Animation;
using IxneNia.Scripts.VisualFsm.AIStates;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// These empty states serve only as type keys for PeekState, From and To; their names pair with
    /// the Enemy's OnIdle, OnChase and OnFlee hook methods, and the log assertion depends on that
    /// pairing.
    /// </summary>
    public class StateIdle : State { }
    public class StateChase : State { }
    public class StateFlee : State { }

    public class AiTests
    {
        [Fact]
        public void AITestRunsItsConditionsOnItsOwnCopyOfTheMachine()
        {
            Play.Start("AITest");
            Play.Type("frames 2");
            // Two frames are enough for the scene's AI to log both its Run and Walk steps.
            Assert.True(Play.Logged("AITest: Run") && Play.Logged("AITest: Walk"));
            // The controller keeps its machine in a private field, so reflection reads it. The
            // assertion then expects that asset to have no EnterEvent handlers and an empty
            // ConditionDict, meaning the running conditions were applied to a separate copy.
            var asset = (AIStateMachine)typeof(AIController).GetField("stateMachine", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(GameObject.Find("AITest").GetComponent<AIController>());
            Assert.True(asset.states.All(state => state.EnterEvent == null) && asset.ConditionDict.Count == 0);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void CustomersJoinTheLineUpToItsLimitMoveUpAndAreServedInTurn()
        {
            Play.Start("AITest");
            // After 150 frames the first customer has been served and the second has reached the
            // front (its LocalQueueCount is 0). The third is neither queued nor heading to the
            // queue, because the line is at its limit.
            Play.Type("frames 150");
            var customers = new[] { 1, 2, 3 }.Select(i => GameObject.Find("Customer" + i).GetComponent<AIQueueFollower>()).ToArray();
            Assert.True(Play.Logged("Desk: 1 in queue") && !customers[0].IsInQueue && customers[1].LocalQueueCount == 0);
            Assert.False(customers[2].IsInQueue || customers[2].IsGoingToQueue);
            Play.Type("frames 100");
            // A further 100 frames serve the second customer. Its rounded position is expected to
            // be (0, 0, 4).
            Assert.True(Play.Logged("Desk: 0 in queue") && !customers[1].IsInQueue);
            Assert.Equal(new Vector3(0, 0, 4), Vector3Int(customers[1].transform.position));
        }

        /// <summary>
        /// Rounds each component to the nearest whole number so small movement drift cannot fail an
        /// exact Vector3 comparison; for example (0.02, -0.01, 3.97) becomes (0, 0, 4).
        /// </summary>
        private static Vector3 Vector3Int(Vector3 v) => new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));

        [Fact]
        public void DefinedTransitionsReverseAndConditionsIgnoreAndAnyState()
        {
            var set = ScriptableObject.CreateInstance<BaseVisualTransitions>();
            // Conditions are referred to by index into this list: 0 "go", 1 "x", 2 "back", 3
            // "reset". States are referred to by index too: 0 A, 1 B, 2 C.
            set.states = new List<BaseState> { State<FsmState>("A"), State<FsmState>("B"), State<FsmState>("C") };
            set.conditions = new List<string> { "go", "x", "back", "reset" };
            set.definedTransitions = new List<TransitionDefiner>
            {
                new TransitionDefiner { fromState = 0, toState = 1, condition = 0, isToggle = true },
                new TransitionDefiner { fromState = 1, toState = 2, condition = 1, conditions = new List<string> { "go", "x" } },
                new TransitionDefiner { fromState = 2, toState = 0, condition = 2, states = new List<string> { "C" } },
            };
            set.anyDefinedTransitions = new List<AnyTransitionDefiner> { new AnyTransitionDefiner { toState = 1, condition = 3 } };
            var machine = ScriptableObject.CreateInstance<VisualStateMachine>();
            machine.transitions = set;
            // Replaces the condition's delegate with one returning the given value, runs one tick,
            // and reports the name of the state the machine ends in.
            string Step(string key, bool value) { machine.SetCondition(key, () => value); machine.Tick(); return machine.CurrentState.name; }

            machine.ResetState();
            Assert.Equal("A", machine.CurrentState.name);
            Assert.Equal("B", Step("go", true));
            // With isToggle set, turning "go" off runs the A to B transition backwards, returning
            // to A.
            Assert.Equal("A", Step("go", false));
            Assert.Equal("B", Step("go", true));
            // B to C fires on "x" while "go" is still true from the previous step.
            Assert.Equal("C", Step("x", true));
            var c = machine.CurrentState;
            Assert.Equal("A", Step("back", true));
            // After C to A, the state that was left (C) still reports IsActive and the new current
            // state (A) does not; the test expects exactly this pair.
            Assert.True(c.IsActive && !machine.CurrentState.IsActive);
            // "reset" reaches B from A only through the any-state definition, which names no
            // source state.
            Assert.Equal("B", Step("reset", true));
        }

        /// <summary>
        /// Creates a ScriptableObject state of type T and names it, since the machine's results and
        /// the assertions identify states by name.
        /// </summary>
        private static T State<T>(string name) where T : BaseState
        {
            var state = ScriptableObject.CreateInstance<T>();
            state.name = name;
            return state;
        }

        /// <summary>Drives its own AIController in code, as IOEnemy does.</summary>
        public class Enemy : MonoBehaviour
        {
            /// <summary>
            /// Each [AIMethod] hook appends a word here, so the whole call order can be checked as
            /// one string.
            /// </summary>
            public string Log = "";
            public bool Chase, Flee;
            public AIController Ai;

            /// <summary>
            /// Declare runs before Init and Start so the transitions already exist when the
            /// controller starts on this owner.
            /// </summary>
            private void Awake()
            {
                Ai = new AIController();
                Declare();
                Ai.Init(this);
                Ai.Start();
            }

            /// <summary>Declared again every frame, as IOEnemy does.</summary>
            private void Update() => Declare();

            private void Declare()
            {
                // Any-state transition into StateFlee while Flee is true; the out value is
                // discarded.
                Ai.Any(Ai.PeekState<StateFlee>(), out _).When(FleeCondition);
                Ai.From<StateIdle>().To(Ai.PeekState<StateChase>()).When(ChaseCondition);
            }

            private bool FleeCondition() => Flee;
            private bool ChaseCondition() => Chase;

            /// <summary>
            /// These hook names combine a state name with a phase; the controller is expected to
            /// call them for Idle enter, Chase enter, tick and exit, and Flee enter.
            /// </summary>
            [AIMethod] private void OnIdleEnter() => Log += "idle ";
            [AIMethod] private void OnChaseEnter() => Log += "chase ";
            [AIMethod] private void OnChaseTick() => Log += ".";
            [AIMethod] private void OnChaseExit() => Log += "/chase ";
            [AIMethod] private void OnFleeEnter() => Log += "flee ";
        }

        [Fact]
        public void ControllerMadeInCodeRunsItsStatesOnItsOwnersHooks()
        {
            Engine.Reset();
            var enemy = new GameObject("Enemy").AddComponent<Enemy>();
            Engine.RunFrames(1);
            enemy.Chase = true;
            Engine.RunFrames(2);
            enemy.Flee = true;
            Engine.RunFrames(1);
            // The trace runs as follows. Frame 1 enters Idle ("idle "). Two frames with Chase set
            // enter Chase and tick twice ("chase .."). The frame with Flee set exits Chase
            // ("/chase ") and enters Flee through the any-state rule ("flee ").
            Assert.Equal("idle chase ../chase flee ", enemy.Log);
            // Calling Exit directly leaves Flee as the current state but marks it completed.
            enemy.Ai.PeekState<StateFlee>().Exit();
            Assert.True(enemy.Ai.CurrentState.IsCompleted);
        }

        [Fact]
        public void AnimationOverrideHandlerSwapsItsClips()
        {
            Engine.Reset();
            var idle = new AnimationClip { name = "Idle" };
            var wave = new AnimationClip { name = "Wave" };
            var controller = new AnimatorOverrideController(new RuntimeAnimatorController { animationClips = new[] { idle } });
            Animator animator = null;
            // The setup lambda fills the handler's private fields through Set before the scene is
            // built, giving it one member that maps "Idle" to the Wave clip and the override
            // controller to apply.
            Engine.BuildScene(() =>
            {
                var go = new GameObject("Animated", typeof(Animator), typeof(AnimationOverrideHandler));
                var member = new AnimationMember { name = "Idle", animationClips = new List<AnimationClip> { wave } };
                go.GetComponent<AnimationOverrideHandler>().Set("animationMembers", new List<AnimationMember> { member })
                    .Set("_animatorOverrideController", controller);
                animator = go.GetComponent<Animator>();
                animator.SetBool("Run", true);
            });
            // The override replaces Idle with Wave, is installed on the Animator, and the handler
            // reports the Animator's "Run" parameter.
            Assert.Same(wave, controller[idle]);
            Assert.Same(controller, animator.runtimeAnimatorController);
            Assert.Equal(new[] { "Run" }, animator.GetComponent<AnimationOverrideHandler>().AnimatorParameterNames);
        }
    }
}
