using _IxneNia.Scripts.AI.Transitions;

using UnityEngine;

namespace _IxneNia.Scripts.AI.AIStates
{
    /// <summary>
    /// Adds only an editor menu entry to create this state machine as an asset.
    /// </summary>
    [CreateAssetMenu(fileName = "StateMachine", menuName = "Visual State Machine/Create AIStateMachine", order = 0)]
    public class AIStateMachine : VisualStateMachine
    {
    }
}
