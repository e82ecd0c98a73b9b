// The AI sample scene: the AITest character's Run/Walk/Jump machine, and a queue desk with its customers.
using System.Collections.Generic;
using System.Linq;
using _IxneNia.Scripts.AI;
using _IxneNia.Scripts.AI.AIStates;
using _IxneNia.Scripts.AI.Tester;
using _IxneNia.Scripts.AI.Transitions;
using IxneNia.Scripts.AI;
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Maps the scene name AITest to its builder in Engine.Scenes.
        /// </summary>
        static partial void RegisterAi() => Engine.Scenes["AITest"] = BuildAiTest;

        /// <summary>
        /// Builds a character with a three-state machine, plus a desk whose customers each run a
        /// one-state machine.
        /// </summary>
        private static void BuildAiTest()
        {
            var tester = Loader.Make("AITest", null, typeof(Animator), typeof(AIController), typeof(AITest));
            var test = tester.GetComponent<AITest>();
            // The definers refer to states and conditions by index. For example, fromState 0,
            // toState 1, condition 0 means Run to Walk on "RunToWalk", and the fourth definer
            // takes Jump back to Run on "JumpToRun".
            tester.GetComponent<AIController>().Set("stateMachine", AiMachine(
                new[] { AiState("Run", test, "Run"), AiState("Walk", test, "Walk"), AiState("Jump", test, "JumpJUUUUUUUMPAway") },
                new List<string> { "RunToWalk", "WalkToRun", "RunToJump", "JumpToRun" },
                new TransitionDefiner { fromState = 0, toState = 1, condition = 0 },
                new TransitionDefiner { fromState = 1, toState = 0, condition = 1 },
                new TransitionDefiner { fromState = 0, toState = 2, condition = 2 },
                new TransitionDefiner { fromState = 2, toState = 0, condition = 3 }));

            // A desk with two places in its line, and three customers who go to it when they start.
            var desk = Loader.Make("Desk", null, typeof(AIQueueDesk));
            desk.transform.position = new Vector3(0, 0, 6);
            var points = new List<Transform>();
            // This makes two queue points, at z 4 and z 2 (4 - 2*i), in front of the desk at z 6.
            // The world position is set after the point is parented to the desk.
            for (var i = 0; i < 2; i++)
            {
                var point = Loader.Make("QueuePoint" + i, desk.transform).transform;
                point.position = new Vector3(0, 0, 4 - 2 * i);
                points.Add(point);
            }
            // Set returns the component, so the desk's three fields are chained on one line.
            desk.GetComponent<AIQueueDesk>().Set("interactionTime", 0.5f).Set("targetTransform", desk.transform).Set("queuePoints", points);
            // Three customers start at x 2, 4 and 6 on z -2.
            for (var i = 1; i <= 3; i++)
            {
                var customer = Loader.Make("Customer" + i, null, typeof(NavMeshAgent), typeof(AIAgentMover),
                    typeof(AIInteractionHandler), typeof(AIQueueFollower), typeof(AIController));
                customer.transform.position = new Vector3(2 * i, 0, -2);
                // Every follower is given the same desk component.
                var follower = customer.GetComponent<AIQueueFollower>().Set("AIQueueObject", desk.GetComponent<AIQueueDesk>());
                // The machine has one state and no conditions or transitions, so entering Queue is
                // all it does: it calls GoToQueue.
                customer.GetComponent<AIController>().Set("stateMachine",
                    AiMachine(new[] { AiState("Queue", follower, "GoToQueue") }, new List<string>()));
            }
        }

        /// <summary>A state asset whose enter runs the component's method.</summary>
        private static State AiState(string name, Component component, string enter)
        {
            // Each call creates a new State instance, so states are never shared between machines.
            var state = ScriptableObject.CreateInstance<State>();
            state.name = name;
            state.component = component;
            state.currentEnterName = enter;
            state.hasEnterMethod = true;
            return state;
        }

        /// <summary>An AIStateMachine asset with its transitions asset; the first state is the default.</summary>
        private static AIStateMachine AiMachine(State[] states, List<string> conditions, params TransitionDefiner[] transitions)
        {
            // The states array is copied into a new List of the base type BaseState, and the
            // params transitions are turned into a list; both calls from BuildAiTest that omit
            // transitions leave this list empty.
            var set = ScriptableObject.CreateInstance<BaseVisualTransitions>();
            set.states = new List<BaseState>(states);
            set.conditions = conditions;
            set.definedTransitions = transitions.ToList();
            var machine = ScriptableObject.CreateInstance<AIStateMachine>();
            // Both assets take the name of the first state's component object, so states must hold
            // at least one entry.
            machine.name = set.name = states[0].component.name;
            machine.transitions = set;
            machine.states = states;
            // Distinct keeps each component once. In AITest all three states use the same AITest
            // component, so components holds one entry.
            machine.components = states.Select(state => state.component).Distinct().ToArray();
            return machine;
        }
    }
}
