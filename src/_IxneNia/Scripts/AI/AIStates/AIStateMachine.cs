using _IxneNia.Scripts.AI.Transitions;
using IxneNia.Scripts.AI;

using UnityEngine;

namespace _IxneNia.Scripts.AI.AIStates
{
    /// <summary>
    /// Adds only an editor menu entry to create this state machine as an asset.
    /// </summary>
    [CreateAssetMenu(fileName = "StateMachine", menuName = "Visual State Machine/Create AIStateMachine", order = 0)]
    public class AIStateMachine : VisualStateMachine
    {
        /// <summary>
        /// The states bound to their components' methods, and the assets each character copies.
        /// </summary>
        public State[] states;
        public Condition[] conditions;
        public Component[] components;
    }
}
