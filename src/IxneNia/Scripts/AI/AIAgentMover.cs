/*
 * Wraps the NavMeshAgent taken from the same object in Awake, so callers store a destination
 * first, then switch the agent on to travel there or stop and switch it off; ComponentEnabled
 * mirrors the last such call.
 */
using UnityEngine;
using UnityEngine.AI;

namespace IxneNia.Scripts.AI
{
    public class AIAgentMover : MonoBehaviour
    {
        private NavMeshAgent Agent { get; set; }
        public bool ComponentEnabled { get; private set; }

        public Vector3 CurrentMoveTarget { get; private set; }

        private void Awake() { Agent = GetComponent<NavMeshAgent>(); }

        public void EnableAgentAndSetDestination() {
            ComponentEnabled = true;
            Agent.enabled = true;
            Agent.isStopped = false;
            // The agent heads for the target last given to SetCurrentMoveTarget; changing the
            // target later does not reroute it until this method runs again.
            Agent.SetDestination(CurrentMoveTarget);
        }

        public void StopAndDisableAgent() {
            ComponentEnabled = false;
            Agent.isStopped = true;
            Agent.enabled = false;
        }

        public void SetCurrentMoveTarget(Vector3 pos) { CurrentMoveTarget = pos; }
    }
}
