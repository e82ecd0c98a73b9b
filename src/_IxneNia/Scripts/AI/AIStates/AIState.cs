/*
 * A state asset type that can be created from the editor menu; it extends BaseState with a single
 * serialized lockMethods flag.
 */
using IxneNia.Scripts.AI;
using UnityEngine;

namespace _IxneNia.Scripts.AI.AIStates
{
    [CreateAssetMenu(fileName = "State", menuName = "Visual State Machine/Create AIState", order = 0)]
    public class AIState : BaseState
    {
        [SerializeField] private bool lockMethods;
    }
}
