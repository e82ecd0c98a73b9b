using System;
using System.Collections.Generic;

namespace _IxneNia.Scripts.AI
{
    public interface IVisualStateTransitions
    {
        BaseState DefaultState { get; }
        /// <summary>
        /// Each entry carries three predicates, while AnyTransitions entries have no From state and
        /// only one predicate.
        /// </summary>
        IEnumerable<(BaseState From, BaseState To, Func<bool> Condition,Func<bool> Prerequirement, Func<bool> Enabler)> Transitions { get; }
        IEnumerable<(BaseState To, Func<bool> Condition)> AnyTransitions { get; }
    }
}
