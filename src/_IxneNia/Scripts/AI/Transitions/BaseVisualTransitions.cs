/*
 * Turns editor-authored transitions, which refer to states and conditions by list index, into
 * runtime transitions between per-use copies of the states. SetCloneStates must run first, because
 * every lookup goes through cloneStates in the same order as states. Init then copies the caller's
 * condition dictionary and calls CleanAndInitTransitions. DefineTransitions and
 * DefineAnyTransitions resolve each definer's indices to states, and its condition index to a name
 * and then to a Func<bool>, filling _transitions and _anyTransitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneNia.Scripts.AI;
using UnityEngine;

namespace _IxneNia.Scripts.AI.Transitions
{
    [CreateAssetMenu(fileName = "Transitions", menuName = "Visual State Machine/Create Transitions")]
    public partial class BaseVisualTransitions : ScriptableObject, IVisualStateTransitions
    {
        /// <summary>
        /// The fromState, toState and defaultState indices all refer to positions in this list, and
        /// cloneStates keeps the same positions.
        /// </summary>
        [SerializeField] public List<BaseState> states;
        public List<BaseState> States => states;

        /// <summary>
        /// TransitionDefiner.condition is an index into this list, and the name found there must be
        /// a key in the condition dictionary or the lookup throws KeyNotFoundException.
        /// </summary>
        public List<string> conditions;

        [SerializeField] private int defaultState;
        public BaseState DefaultState { get; private set; }

        public List<TransitionDefiner> definedTransitions;
        public List<AnyTransitionDefiner> anyDefinedTransitions; 
        
        /// <summary>
        /// This is a private copy made by Init; toggle transitions add "!name" inverse entries to
        /// it.
        /// </summary>
        private Dictionary<string, Func<bool>> _conditionDict;
        private readonly List<(BaseState to, Func<bool> condition)> _anyTransitions = new();
        private List<BaseState> cloneStates;
        public IEnumerable<(BaseState to, Func<bool> condition)> AnyTransitions => _anyTransitions;
        
        /// <summary>
        /// The two ignore callbacks default to () =&gt; false when an AddTransition overload does
        /// not supply them.
        /// </summary>
        private readonly List<(BaseState from, BaseState to, Func<bool> condition, Func<bool> ignoreExitForFromState,
            Func<bool> ignoreEnterForToState)> _transitions = new();
        
        public IEnumerable<(BaseState from, BaseState to, Func<bool> condition, Func<bool> ignoreExitForFromState,
            Func<bool> ignoreEnterForToState)> Transitions => _transitions;

        /// <summary>
        /// The list is rebuilt on each call, and clones are added in the order of states so that
        /// index lookups stay aligned.
        /// </summary>
        public void SetCloneStates()
        {
            cloneStates = new List<BaseState>();
            foreach (var state in states)
            {
                // A state handed in under the same name (an AIController's own bound copy) is used
                // as it is; others are copied under their own name, so name lookups find them.
                var cloneState = HybridStates.FirstOrDefault(hybrid => hybrid.name == state.name);
                if (cloneState == null)
                {
                    cloneState = Instantiate(state);
                    cloneState.name = state.name;
                }
                cloneStates.Add(cloneState);
            }
        }

        /// <summary>
        /// The dictionary is copied before transitions are built, so later changes made through
        /// SetCondition, or the added toggle inverses, never reach the caller's dictionary.
        /// </summary>
        public void Init(Dictionary<string, Func<bool>> conditionDict)
        {
            SetConditionDict(conditionDict);
            CleanAndInitTransitions();
        }

        private void SetConditionDict(Dictionary<string, Func<bool>> conditionDict)
        {
            _conditionDict = new Dictionary<string, Func<bool>>(conditionDict);
        }

        private BaseState GetDefaultState()
        {
            // Throws NullReferenceException if SetCloneStates has not run, and
            // ArgumentOutOfRangeException if defaultState is outside the list.
            return cloneStates[defaultState];
        }

        private void DefineTransitions()
        {
            foreach (var definedTransition in definedTransitions)
            {
                var fromState = cloneStates[definedTransition.fromState];
                var toState = cloneStates[definedTransition.toState];
                // The Func is captured here by value, so if SetCondition later replaces this key,
                // transitions already built from it keep the old callback.
                var condition = _conditionDict[conditions[definedTransition.condition]];
                if (string.IsNullOrEmpty(definedTransition.name))
                {
                    // For example, states named Idle and Run with no name set produce "From Idle
                    // to Run".
                    definedTransition.name = $"From {fromState.name} to {toState.name}";
                }

                // A toggle adds two transitions, forward under the condition and back under its
                // negation; a condition named Grounded gets the inverse key "!Grounded".
                if (definedTransition.isToggle)
                {
                    var inverseKey = $"!{conditions[definedTransition.condition]}";
                    // An inverse the caller already registered under the "!" key is kept rather
                    // than overwritten.
                    if (!_conditionDict.ContainsKey(inverseKey))
                    {
                        _conditionDict[inverseKey] = () => !condition();
                    }

                    AddTransition(fromState, toState, condition, () => false);
                    AddTransition(toState, fromState, _conditionDict[inverseKey], () => false);
                }
                else
                {
                    // With extra condition names, every named condition must return true, and
                    // names are looked up on each evaluation, so replacements are seen and a
                    // missing name throws only when the transition is checked.
                    var conditions = definedTransition.conditions.Count == 0
                        ? condition 
                        : () => definedTransition.conditions.All(con => _conditionDict[con]());
                    // A null states list is treated as empty, and the exit and enter checks both
                    // read the same list.
                    var exitStates = definedTransition.states ?? new List<string>();
                    var enterStates = definedTransition.states ?? new List<string>();
                    // With no state names, the transition has no ignore checks at all.
                    if (enterStates.Count == 0 && exitStates.Count == 0)
                    {
                        AddTransition(fromState, toState, conditions, () => false);
                    }
                    else
                    {
                        if (exitStates.Count == 0)
                        {
                            AddTransition(fromState, toState, conditions, () => false, 
                                () => enterStates.Any(en => cloneStates[cloneStates.FindIndex(u => u.name == en)].IsActive));
                        }
                        else if (enterStates.Count == 0)
                        {
                            AddTransition(fromState, toState, conditions, 
                                () => exitStates.Any(ex => cloneStates[cloneStates.FindIndex(u => u.name == ex)].IsActive),
                                () => false);
                        }
                        else
                        {
                            // Each ignore check is true when any named clone state is active; for
                            // example, a states list of ["Jump"] makes both true while Jump is
                            // active. An unknown name gives FindIndex -1, and the indexer then
                            // throws.
                            AddTransition(fromState, toState, conditions, 
                                () => exitStates.Any(ex => cloneStates[cloneStates.FindIndex(u => u.name == ex)].IsActive),
                                () => enterStates.Any(en => cloneStates[cloneStates.FindIndex(u => u.name == en)].IsActive));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any-transitions store only a target and a condition, with no source state.
        /// </summary>
        private void DefineAnyTransitions()
        {
            foreach (var definedTransition in anyDefinedTransitions)
            {
                var toState = cloneStates[definedTransition.toState];
                var condition = _conditionDict[conditions[definedTransition.condition]];

                AddAnyTransition(toState, condition);
            }
        }
        
        /// <summary>
        /// Requires SetCloneStates first, since the state names are taken from cloneStates.
        /// </summary>
        public void SetConditionsAndStatesInTransitions()
        {
            foreach (var definedTransition in definedTransitions)
            {
                definedTransition.SetStates(cloneStates.ConvertAll(u => u.name));
            }
        }
        
        /// <summary>
        /// Acts as an upsert, and needs Init first because _conditionDict is null before then.
        /// Replacing a key affects multi-condition transitions but not single-condition or toggle
        /// transitions that are already built.
        /// </summary>
        public void SetCondition(string key, Func<bool> value)
        {
            if (FindCondition(key))
            {
                _conditionDict[key] = value;
            }
            else
            {
                AddCondition(key, value);
            }
        }

        /// <summary>
        /// An unknown key is registered as an always-false condition, and that stored entry is
        /// returned, so later SetCondition calls replace it.
        /// </summary>
        public Func<bool> GetCondition(string key)
        {
            if (_conditionDict.TryGetValue(key, out var value))
            {
                return value;
            }

            AddCondition(key, () => false);
            return _conditionDict[key];
        }

        private bool FindCondition(string key)
        {
            return _conditionDict.TryGetValue(key, out _);
        }
        
        /// <summary>
        /// Binds a fresh copy of each clone state, renamed so that it keeps the clone's name.
        /// </summary>
        protected void InitStatesObjects()
        {
            foreach (var state in cloneStates)
            {
                var instantState = Instantiate(state);
                instantState.name = state.name;
                instantState.Bind();
                
            }
        }

        protected void AddAnyTransition(BaseState to, Func<bool> condition)
        {
            _anyTransitions.Add(new ValueTuple<BaseState, Func<bool>>(to, condition));
        }

        /// <summary>
        /// These overloads differ only in how many ignore callbacks they take; each missing one
        /// becomes () =&gt; false.
        /// </summary>
        protected void AddTransition(BaseState from, BaseState to, Func<bool> condition)
        {
            _transitions.Add((from, to, condition, () => false, () => false));
        }
        
        protected void AddTransition(BaseState from, BaseState to, Func<bool> condition,
            Func<bool> ignoreExitForFromState)
        {
            _transitions.Add((from, to, condition, ignoreExitForFromState, () => false));
        }
        
        protected void AddTransition(BaseState from, BaseState to, Func<bool> condition,
            Func<bool> ignoreExitForFromState, Func<bool> ignoreEnterForToState)
        {
            _transitions.Add((from, to, condition, ignoreExitForFromState, ignoreEnterForToState));
        }
    }
}
