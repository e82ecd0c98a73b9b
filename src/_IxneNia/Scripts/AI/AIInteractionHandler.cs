/*
 * Runs a timed interaction with whatever target is assigned. The caller's before hook runs first,
 * then the target's own before hook, then a wait of the target's InteractionTime seconds, then its
 * interaction event and after hook, and finally the caller's after hook. IsInteractedWithTarget is
 * false for the whole wait and becomes true only after the target's after hook returns.
 */
using System;
using _IxneNia.Scripts.AI.Interfaces;
using UnityEngine;

namespace _IxneNia.Scripts.AI
{
    public class AIInteractionHandler : MonoBehaviour
    {
        public IAIInteractionTarget CurrentInteractionTarget { get; set; }

        public bool IsInteractedWithTarget { get; set; }
        public bool CanInteractWithTarget { get; set; }

        public void Interact(Action beforeInteractionMethods = null, Action afterInteractionMethods = null)
        {
            // CurrentInteractionTarget must be set before this call. Each call starts a separate
            // coroutine, so overlapping calls share the same flag and target.
            StartCoroutine(InteractionCoroutine(beforeInteractionMethods, afterInteractionMethods));
        }

        /// <summary>
        /// The interaction lasts the target's InteractionTime, between its before and after hooks.
        /// </summary>
        private System.Collections.IEnumerator InteractionCoroutine(Action beforeInteractionMethods,
            Action afterInteractionMethods)
        {
            IsInteractedWithTarget = false;
            beforeInteractionMethods?.Invoke();
            CurrentInteractionTarget.BeforeInteraction();
            yield return new WaitForSeconds(CurrentInteractionTarget.InteractionTime);
            // The target is read again after the wait, so reassigning CurrentInteractionTarget
            // during the wait redirects these calls.
            CurrentInteractionTarget.FireOnInteraction();
            CurrentInteractionTarget.AfterInteraction();
            IsInteractedWithTarget = true;
            afterInteractionMethods?.Invoke();
        }
    }
}
