using UnityEngine;
using UnityEngine.AI;

namespace IxneNia.Scripts.AI
{
    /// <summary>
    /// Drives a computer-controlled character over the NavMesh through its NavMeshAgent.
    /// </summary>
    public class AIAgentMover : MonoBehaviour
    {
        private NavMeshAgent Agent { get; set; }
        /// <summary>
        /// The private setter means only this class can change this flag.
        /// </summary>
        public bool ComponentEnabled { get; private set; }

        public Vector3 CurrentMoveTarget { get; private set; }

        private void Awake() { }

        public void EnableAgentAndSetDestination() { }

        public void StopAndDisableAgent() { }

        public void SetCurrentMoveTarget(Vector3 pos) { }
    }
}
