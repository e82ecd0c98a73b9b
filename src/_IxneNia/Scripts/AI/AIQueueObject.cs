/*
 * Base for a service point that followers line up at. It holds the interaction time, the facing,
 * interaction and queue point transforms, and a shared follower count. As an interaction target,
 * it raises OnInteraction when a follower is served. After each service it lowers the count and
 * raises OnQueue, so the waiting followers each move up one point.
 */
using System;
using System.Collections.Generic;
using _IxneNia.Scripts.AI.Interfaces;
using UnityEngine;

namespace _IxneNia.Scripts.AI
{
    public abstract class AIQueueObject : MonoBehaviour, IAIInteractionTarget
    {
        public event EventHandler OnInteraction;
        public event EventHandler OnQueue;

        [SerializeField] private float interactionTime;
        [SerializeField] private Transform targetTransform;
        [SerializeField] private Transform interactionTransform;

        [SerializeField] private List<Transform> queuePoints;

        public float InteractionTime => interactionTime;
        public Transform TargetTransform => targetTransform;
        public Transform InteractionTransform => interactionTransform;
        public List<Transform> QueuePoints => queuePoints;

        public int QueueCount { get; set; }
        /// <summary>
        /// The line is full once QueueCount reaches the number of points; a null list never counts
        /// as full.
        /// </summary>
        public bool HasReachedQueueLimit => queuePoints != null && QueueCount >= queuePoints.Count;

        public void FireOnInteraction()
        {
            OnInteraction?.Invoke(this, EventArgs.Empty);
        }

        public void BeforeInteraction()
        {
        }

        /// <summary>
        /// The served character leaves the line, and the others move up.
        /// </summary>
        public void AfterInteraction()
        {
            // The count drops before OnQueue fires, so it already matches the remaining followers
            // when they shift down one index each.
            QueueCount--;
            FireOnQueue();
        }


        /// <summary>
        /// Because this is virtual, a subclass can override how waiting followers are notified.
        /// </summary>
        public virtual void FireOnQueue()
        {
            OnQueue?.Invoke(this, EventArgs.Empty);
        }
    }
}
