/*
 * Pairs a target BaseState with a Condition delegate, plus optional delegates named for skipping
 * the from-state exit or the to-state enter.
 */
using System;
using IxneNia.Scripts.AI;

namespace _IxneNia.Scripts.AI.Data
{
    [Serializable]
    public class VisualTransition
    {
        public BaseState To;
        public Func<bool> Condition;
        public Func<bool> IgnoreExitForFromState;
        public Func<bool> IgnoreEnterForToState;

        /// <summary>
        /// The two ignore delegates default to null when omitted, and all four arguments are stored
        /// as given.
        /// </summary>
        public VisualTransition(BaseState to, Func<bool> condition, Func<bool> ignoreExitForFromState = null,
            Func<bool> ignoreEnterForToState = null)
        {
            To = to;
            Condition = condition;
            IgnoreExitForFromState = ignoreExitForFromState;
            IgnoreEnterForToState = ignoreEnterForToState;
        }
    }
}
