/*
 * Exposes a default state, from-to transition tuples with a condition and two ignore delegates,
 * and any-state transitions with only a target and a condition.
 */
using System;
using System.Collections.Generic;
using IxneNia.Scripts.AI;

namespace _IxneNia.Scripts.AI
{
    public interface IVisualStateTransitions
    {
        BaseState DefaultState { get; }
        IEnumerable<(BaseState from, BaseState to, Func<bool> condition,Func<bool> ignoreExitForFromState, Func<bool> ignoreEnterForToState)> Transitions { get; }
        IEnumerable<(BaseState to, Func<bool> condition)> AnyTransitions { get; }
    }
}
