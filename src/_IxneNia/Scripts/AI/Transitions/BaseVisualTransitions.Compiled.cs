/*
 * Holds the transition asset's serialized condition and state arrays. Clone makes a new runtime
 * instance and copies the definitions into it. The condition arrays and the condition name list
 * are duplicated, while the states and the raw and hybrid state arrays stay shared with the
 * source. CleanAndInitTransitions rebuilds the transition tables and the default state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _IxneNia.Scripts.AI.Data;
using IxneNia.Scripts.AI;
using UnityEngine;

namespace _IxneNia.Scripts.AI.Transitions
{
    public partial class BaseVisualTransitions
    {
        [field: SerializeField] public ConditionKeyPair[] RawConditions { get; private set; } = new ConditionKeyPair[0];
        [field: SerializeField] public ConditionKeyPair[] RawToHybridConditions { get; private set; } = new ConditionKeyPair[0];
        [field: SerializeField] public ConditionKeyPair[] HybridConditions { get; private set; } = new ConditionKeyPair[0];
        [field: SerializeField] public StateData[] RawStates { get; private set; } = new StateData[0];

        /// <summary>
        /// States made or handed in at runtime rather than listed in the editor.
        /// </summary>
        [field: SerializeField] public BaseState[] HybridStates { get; set; } = new BaseState[0];

        public BaseVisualTransitions Clone()
        {
            // CreateInstance makes an object in memory only, outside any asset file.
            var clone = CreateInstance<BaseVisualTransitions>();
            CloneToCompiledTransitions(clone);
            return clone;
        }

        /// <summary>
        /// Copies the definitions into target; the condition names and values are its own, so
        /// conditions set on it never reach this asset.
        /// </summary>
        public void CloneToCompiledTransitions(BaseVisualTransitions target)
        {
            ConditionKeyPair[] Copy(ConditionKeyPair[] pairs) =>
                pairs.Select(pair => new ConditionKeyPair { Key = pair.Key, Predicate = pair.Predicate }).ToArray();

            target.name = name;
            target.states = states;
            // The new list keeps conditions that AddCondition adds to the clone out of this
            // asset's list.
            target.conditions = new List<string>(conditions);
            target.defaultState = defaultState;
            target.definedTransitions = definedTransitions;
            target.anyDefinedTransitions = anyDefinedTransitions;
            target.RawConditions = Copy(RawConditions);
            target.RawToHybridConditions = Copy(RawToHybridConditions);
            target.HybridConditions = Copy(HybridConditions);
            // Both state arrays are shared, so changing an element on the clone changes it in the
            // source too.
            target.RawStates = RawStates;
            target.HybridStates = HybridStates;
        }

        private void CleanAndInitTransitions()
        {
            _transitions.Clear();
            _anyTransitions.Clear();
            // With no cloned states the default state is null instead of being looked up.
            DefaultState = cloneStates.Count == 0 ? null : GetDefaultState();
            DefineTransitions();
            DefineAnyTransitions();
        }

        private void AddCondition(string key, Func<bool> value)
        {
            conditions.Add(key);
            // For a repeated key the indexer replaces the earlier getter, while conditions.Add
            // still appends the key again.
            _conditionDict[key] = value;
        }
    }
}
