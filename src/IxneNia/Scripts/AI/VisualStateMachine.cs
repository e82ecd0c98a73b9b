/*
 * A state machine asset that copies a transitions asset, compiles its definitions into per-state
 * transition lists and any-state transitions, and on each Tick moves to the first transition whose
 * condition holds before ticking the current state. Conditions sit in a dictionary keyed by name.
 * SetConditionParameter reads cloneTransitions directly, so it relies on VisualTransitions,
 * CloneTransitions or ResetState having created it first. Transitions and their skip settings are
 * keyed by state name, so states that share a name share transitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using _IxneNia.Scripts.AI.Data;
using _IxneNia.Scripts.AI.Transitions;
using IxneNia.Scripts.TypeReferences;
using UnityEngine;

namespace IxneNia.Scripts.AI {
    [CreateAssetMenu(menuName = "FSM/VisualStateMachine", order = 0)]
    public class VisualStateMachine : ScriptableObject {
        // Static Fields
        private static readonly List<VisualTransition> EmptyTransitions = new List<VisualTransition>(0);

        // Private Fields
        [SerializeField]
        public BaseVisualTransitions transitions;

        private BaseVisualTransitions cloneTransitions;

        /// <summary>
        /// Checked before the current state's own transitions, in the order added; the first one
        /// whose condition is true wins.
        /// </summary>
        private readonly List<VisualTransition> _anyTransitions = new List<VisualTransition>();

        /// <summary>
        /// From-state name, then to-state name, gives the pair of checks SetState uses to skip the
        /// old state's exit or the new state's enter.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, (Func<bool> ignoreExit, Func<bool> ignoreEnter)>>
            _transitionConf =
                new Dictionary<string, Dictionary<string, (Func<bool> ignoreExit, Func<bool> ignoreEnter)>>();

        /// <summary>
        /// From-state name to its outgoing transitions; list order decides which true condition is
        /// taken.
        /// </summary>
        private readonly Dictionary<string, List<VisualTransition>> _transitions =
            new Dictionary<string, List<VisualTransition>>();

        private BaseState _currentState;

        /// <summary>
        /// Holds EmptyTransitions when the current state has no outgoing transitions, so
        /// GetTransition can stop after the any-state check.
        /// </summary>
        private List<VisualTransition> _currentTransitions;

        /// <summary>
        /// Makes ResetState compile only once; later calls just return to the default state.
        /// </summary>
        private bool _compiled;

        // Public Properties

        public Dictionary<string, Func<bool>> ConditionDict { get; } = new Dictionary<string, Func<bool>>();

        public BaseState CurrentState => _currentState;

        public ClassTypeReference ClassRef => new ClassTypeReference(typeof(BaseState));

        public BaseVisualTransitions VisualTransitions {
            get {
                if (cloneTransitions == null) {
                    CloneTransitions();
                }

                return cloneTransitions;
            }
        }

        public void SetConditionsFromTransitions() {
            _ = VisualTransitions;

            void ReCreateConditions(ConditionKeyPair[] condition) {
                for (int i = 0; i < condition.Length; i++) {
                    ConditionKeyPair source = condition[i];
                    // The three arrays are written in order, so a key found in more than one keeps
                    // the entry from HybridConditions.
                    ConditionDict[source.Key] = () => source.Predicate;
                }
            }

            ReCreateConditions(cloneTransitions.RawToHybridConditions);
            ReCreateConditions(cloneTransitions.RawConditions);
            ReCreateConditions(cloneTransitions.HybridConditions);
        }

        public BaseVisualTransitions CloneTransitions() {
            cloneTransitions = new BaseVisualTransitions();
            transitions.CloneToCompiledTransitions(cloneTransitions);
            return cloneTransitions;
        }

        public void RegisterStates() {
            if (cloneTransitions == null) {
                CloneTransitions();
            }

            HashSet<BaseState>
                states = new HashSet<BaseState>(cloneTransitions.HybridStates);

            foreach (StateData state in cloneTransitions.RawStates) {
                Type type = Type.GetType(state.Key);

                // Raw states name their type by string; a name that does not resolve to a type is
                // skipped.
                if (type == null) {
                    continue;
                }

                BaseState baseState = (BaseState)CreateInstance(type);

                baseState.name = $"{name} | {type.Name}";

                // The set matches states by reference, so a created state never displaces an
                // existing hybrid state.
                states.Add(baseState);

                foreach (ConditionKeyPair pair in state.Conditions) {
                    Func<bool> Condition = () => pair.Predicate;

                    // Each pair goes only to the first interface the state implements, in this
                    // order. IHybridProperty receives the value read now, while the others receive
                    // the pair's predicate or its value.
                    if (baseState is IHybridCondition condition) {
                        condition.Conditions = Condition;
                    } else if (baseState is IHybridProperty property) {
                        property.Property = Condition();
                    } else if (baseState is IHybridRead hybridRead) {
                        hybridRead.Read = Condition;
                    } else if (baseState is IHybridWrite hybridWrite) {
                        hybridWrite.Write = pair.Predicate;
                    }
                }
            }

            cloneTransitions.HybridStates = states.ToArray();

            SetConditionsFromTransitions();
        }

        /// <summary>
        /// The transitions asset's definitions become this machine's transitions (once), then the
        /// default state is entered. Its conditions are read by name each time they are checked, so
        /// SetCondition changes them at any time.
        /// </summary>
        public void ResetState() {
            if (!_compiled) {
                _compiled = true;
                RegisterStates();
                cloneTransitions.SetCloneStates();
                cloneTransitions.SetConditionsAndStatesInTransitions();
                // Distinct is needed because ToDictionary throws on a repeated key.
                cloneTransitions.Init(cloneTransitions.conditions.Distinct()
                    .ToDictionary(key => key, key => (Func<bool>)(() => GetCondition(key)())));

                foreach (var transition in cloneTransitions.Transitions) {
                    AddTransition(transition.from, transition.to, transition.condition,
                        transition.ignoreExitForFromState, transition.ignoreEnterForToState);
                }

                foreach (var transition in cloneTransitions.AnyTransitions) {
                    AddAnyTransition(transition.to, transition.condition);
                }
            }

            // SetState ignores a request for the state already current, so ResetState while in the
            // default state neither exits nor re-enters it.
            SetState(cloneTransitions.DefaultState);
        }

        // Public Methods

        public void AddAnyTransition(BaseState state, Func<bool> predicate) {
            _anyTransitions.Add(new VisualTransition(state, predicate));
        }

        public void AddTransition(BaseState from,
            BaseState to,
            Func<bool> predicate,
            [Optional] Func<bool> ignoreExitForFromState,
            [Optional] Func<bool> ignoreEnterForToState) {
            if (!_transitions.TryGetValue(from.name, out List<VisualTransition> transitions)) {
                transitions = new List<VisualTransition>();
                _transitions[from.name] = transitions;
            }

            transitions.Add(new VisualTransition(to, predicate, ignoreExitForFromState, ignoreEnterForToState));

            if (!_transitionConf.TryGetValue(from.name, out var transitionConf)) {
                transitionConf = new Dictionary<string, (Func<bool> ignoreExit, Func<bool> ignoreEnter)>();
                _transitionConf[from.name] = transitionConf;
            }

            // A second transition between the same two states adds another list entry, but it
            // replaces the skip settings for both entries.
            transitionConf[to.name] = (ignoreExitForFromState, ignoreEnterForToState);
        }

        public void SetState(BaseState state) {
            // An any-state transition to the current state stops here, so it keeps that state
            // without exit or enter even though its condition stays true. For example, an
            // any-state transition into Chase fires each frame while in Chase and changes nothing.
            if (state == _currentState) return;

            (Func<bool> ignoreExit, Func<bool> ignoreEnter) conf = default;

            // Settings are only looked up when leaving a state. With no entry both checks stay
            // null, so exit and enter both run.
            if (_currentState != null && _transitionConf.TryGetValue(_currentState.name, out var targets)) {
                targets.TryGetValue(state.name, out conf);
            }

            if (_currentState != null && (conf.ignoreExit == null || !conf.ignoreExit())) {
                _currentState.OnExit();
            }

            _currentState = state;

            if (conf.ignoreEnter == null || !conf.ignoreEnter()) {
                _currentState?.OnEnter();
            }

            // The new state's transitions take effect on the next Tick, not this one.
            if (!_transitions.TryGetValue(_currentState.name, out _currentTransitions)) {
                _currentTransitions = EmptyTransitions;
            }
        }

        public void Tick() {
            VisualTransition transition = GetTransition();

            if (transition != null) {
                SetState(transition.To);
            }

            // Before any state is set only the transitions run.
            _currentState?.Tick();
        }

        private VisualTransition GetTransition() {
            // Any-state transitions take priority, so a true one overrides every transition from
            // the current state.
            VisualTransition any = _anyTransitions.FirstOrDefault(transition => transition.Condition());

            if (any != null) {
                return any;
            }

            // A reference comparison against the shared empty list.
            if (_currentTransitions == EmptyTransitions) {
                return null;
            }

            return _currentTransitions.FirstOrDefault(transition => transition.Condition());
        }

        public void SetCondition(string key, Func<bool> value) {
            ConditionDict[key] = value;
        }

        public Func<bool> GetCondition(string key) {
            // A name that was never set yields DefaultValues.DefaultBool instead of failing.
            Func<bool> valueReturn = DefaultValues.DefaultBool;

            if (ConditionDict.TryGetValue(key, out Func<bool> value)) {
                valueReturn = value;
            }

            return valueReturn;
        }

        public void SetConditionParameter(string key, Func<bool> parameter) {
            ConditionKeyPair[] rawConditions = cloneTransitions.RawConditions;

            for (int i = 0; i < rawConditions.Length; i++) {
                if (rawConditions[i].Key == key) {
                    // The parameter is called once here and its result stored; only the first pair
                    // with this key changes.
                    rawConditions[i].Predicate = parameter();
                    break;
                }
            }
        }
    }
}
