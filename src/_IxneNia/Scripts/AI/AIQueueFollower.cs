using System;
using IxneNia.Scripts.AI;
using UnityEngine;

namespace _IxneNia.Scripts.AI
{
    /// <summary>
    /// Moves one character into the queue of the AIQueueObject assigned to it, steps it forward as
    /// the line advances, then has it face and interact with the target.
    /// </summary>
    public class AIQueueFollower : MonoBehaviour
    {
        /// <summary>
        /// Settable from outside, unlike the other components, so a caller chooses which service
        /// point this character joins.
        /// </summary>
        public AIQueueObject AIQueueObject { get; set; }
        public AIInteractionHandler AIInteractionHandler { get; private set; }
        public AIAgentMover AgentMover { get; private set; }

        public bool IsInQueue { get; private set; }
        public bool IsGoingToQueue { get; private set; }
        /// <summary>
        /// This character's own record of its place in the line, kept apart from the service
        /// point's QueueCount.
        /// </summary>
        public int LocalQueueCount { get; private set; }
        public Vector3 TargetQueuePosition { get; private set; }

        private bool ComponentEnabled { get; set; }

        private void Awake()
        {
        }

        public void GoToQueueTarget()
        {
        }

        public void GoToQueue()
        {
        }

        public void RotateToQueueInteraction()
        {
        }


        private System.Collections.IEnumerator RotateToDeskCoroutine()
        {
            yield return null;
        }

        public void InteractWithQueueTarget()
        {
        }

        private void BeforeInteraction()
        {
        }

        private void AfterInteraction()
        {
        }

        public void WaitInQueue()
        {
        }

        /// <summary>
        /// Matches the EventHandler signature, so it can be subscribed to the service point's
        /// events.
        /// </summary>
        private void GoForwardInLineOfDesk(object sender, EventArgs args)
        {
        }

        private System.Collections.IEnumerator GoForwardInLineCoroutine()
        {
            yield return null;
        }

        private void SetNewTargetQueue(object sender, EventArgs args)
        {
        }

        private void DecreaseQueueCountAndSetNewTargetQueue(object sender, EventArgs args)
        {
        }
    }
}
