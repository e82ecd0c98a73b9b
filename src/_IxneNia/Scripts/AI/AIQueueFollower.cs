/*
 * Moves a character through a line of queue points owned by an AIQueueObject. GoToQueue takes the
 * shared QueueCount as this follower's slot index, subscribes to the object's OnQueue event, and
 * walks to the matching point. On arrival, WaitInQueue stops the mover, and the follower in slot 0
 * turns to the desk and interacts. Each OnQueue firing lowers the slot by one and restarts the
 * walk, until the follower unsubscribes just before its own interaction.
 */
using System;
using IxneNia.Scripts.AI;
using UnityEngine;

namespace _IxneNia.Scripts.AI
{
    public class AIQueueFollower : MonoBehaviour
    {
        public AIQueueObject AIQueueObject { get; set; }
        public AIInteractionHandler AIInteractionHandler { get; private set; }
        public AIAgentMover AgentMover { get; private set; }

        public bool IsInQueue { get; private set; }
        public bool IsGoingToQueue { get; private set; }
        public int LocalQueueCount { get; private set; }
        public Vector3 TargetQueuePosition { get; private set; }

        private bool ComponentEnabled { get; set; }

        private void Awake()
        {
            AIInteractionHandler = GetComponent<AIInteractionHandler>();
            AgentMover = GetComponent<AIAgentMover>();
        }

        public void GoToQueueTarget()
        {
            IsGoingToQueue = true;
            AgentMover.SetCurrentMoveTarget(TargetQueuePosition);
            AgentMover.EnableAgentAndSetDestination();
        }

        /// <summary>
        /// Takes the next free place in the line, unless the line is full.
        /// </summary>
        public void GoToQueue()
        {
            // When the line is full, the call returns without subscribing or moving.
            if (AIQueueObject.HasReachedQueueLimit) return;
            // This is a post-increment: with two already waiting, the follower takes index 2 and
            // QueueCount becomes 3.
            LocalQueueCount = AIQueueObject.QueueCount++;
            AIQueueObject.OnQueue += DecreaseQueueCountAndSetNewTargetQueue;
            AIQueueObject.OnQueue += GoForwardInLineOfDesk;
            // These direct calls set the first target and start walking without waiting for an
            // OnQueue firing.
            SetNewTargetQueue(this, EventArgs.Empty);
            GoForwardInLineOfDesk(this, EventArgs.Empty);
        }

        public void RotateToQueueInteraction()
        {
            StartCoroutine(RotateToDeskCoroutine());
        }


        /// <summary>
        /// Turns to face the service point, then interacts with it.
        /// </summary>
        private System.Collections.IEnumerator RotateToDeskCoroutine()
        {
            Vector3 toDesk = AIQueueObject.TargetTransform.position - transform.position;
            Quaternion rotation = Quaternion.LookRotation(new Vector3(toDesk.x, 0, toDesk.z));
            // Turning stops within 1 degree and runs at up to 360 degrees per second, so a half
            // turn takes about half a second.
            while (Quaternion.Angle(transform.rotation, rotation) > 1f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, 360f * Time.deltaTime);
                yield return null;
            }

            InteractWithQueueTarget();
        }

        public void InteractWithQueueTarget()
        {
            AIInteractionHandler.CurrentInteractionTarget = AIQueueObject;
            AIInteractionHandler.Interact(BeforeInteraction, AfterInteraction);
        }

        /// <summary>
        /// At the desk the character no longer moves up with the line.
        /// </summary>
        private void BeforeInteraction()
        {
            // If these handlers stayed subscribed, the object's AfterInteraction would fire
            // OnQueue and this follower would drop to index -1, outside QueuePoints.
            AIQueueObject.OnQueue -= DecreaseQueueCountAndSetNewTargetQueue;
            AIQueueObject.OnQueue -= GoForwardInLineOfDesk;
        }

        private void AfterInteraction()
        {
            IsInQueue = false;
        }

        /// <summary>
        /// Stands at its place; the first in line turns to the desk and interacts.
        /// </summary>
        public void WaitInQueue()
        {
            IsGoingToQueue = false;
            IsInQueue = true;
            AgentMover.StopAndDisableAgent();
            // Only index 0 starts an interaction; the others wait for OnQueue to move them
            // forward.
            if (LocalQueueCount == 0) RotateToQueueInteraction();
        }

        private void GoForwardInLineOfDesk(object sender, EventArgs args)
        {
            // This cancels a walk or turn still running on this component, so each firing restarts
            // the approach to the updated point. The interaction coroutine runs on
            // AIInteractionHandler, so it is not stopped.
            StopAllCoroutines();
            StartCoroutine(GoForwardInLineCoroutine());
        }

        private System.Collections.IEnumerator GoForwardInLineCoroutine()
        {
            GoToQueueTarget();
            // Arrival means a straight-line distance under 0.1 units.
            yield return new WaitUntil(() => Vector3.Distance(transform.position, TargetQueuePosition) < 0.1f);
            WaitInQueue();
        }

        private void SetNewTargetQueue(object sender, EventArgs args)
        {
            TargetQueuePosition = AIQueueObject.QueuePoints[LocalQueueCount].position;
        }

        private void DecreaseQueueCountAndSetNewTargetQueue(object sender, EventArgs args)
        {
            // DecreaseQueueCountAndSetNewTargetQueue is subscribed before GoForwardInLineOfDesk,
            // so the new point is set before the walk restarts. For example, index 2 becomes 1
            // when the front follower is served.
            LocalQueueCount--;
            SetNewTargetQueue(sender, args);
        }
    }
}
