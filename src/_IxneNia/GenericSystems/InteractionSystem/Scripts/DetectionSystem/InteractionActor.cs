/*
 * Base for objects a detector reports to. Subclasses must handle enter; stay and exit do nothing
 * unless overridden. The base gives the collider's world bounds, the instance ID and the layer as
 * a name.
 */
using _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem.System;
using UnityEngine;

namespace _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem
{
    /// <summary>
    /// Base for the objects a detector reports to; its bound is its collider's.
    /// </summary>
    public abstract class InteractionActor : MonoBehaviour, IInteractionActor
    {
        [SerializeField] private LayerType interactionLayer;

        public int InstanceID => GetInstanceID();
        /// <summary>
        /// The layer is reported as its enum member's name, so renaming that member changes the
        /// value.
        /// </summary>
        public string InteractionLayer => interactionLayer.ToString();

        /// <summary>
        /// GetComponent runs on every call, and the call throws when the object has no Collider.
        /// </summary>
        public Bounds GetActorBound() => GetComponent<Collider>().bounds;

        public abstract void OnInteractionEnter(DetectionType type, GameObject objectToBeSentToActor);

        public virtual void OnInteractionStay(DetectionType type, GameObject objectToBeSentToActor)
        {
        }

        public virtual void OnInteractionExit(DetectionType type, GameObject objectToBeSentToActor)
        {
        }
    }
}
