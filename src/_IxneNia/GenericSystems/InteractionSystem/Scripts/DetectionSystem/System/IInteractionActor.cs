/*
 * Contract for an interaction participant. It exposes an ID, a layer name and a Bounds to test
 * against. It also has enter, stay and exit callbacks that each carry a DetectionType and a
 * GameObject.
 */
using UnityEngine;

namespace _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem.System
{
    public interface IInteractionActor
    {
        int InstanceID { get; }
        string InteractionLayer { get; }
        Bounds GetActorBound();
        void OnInteractionEnter(DetectionType type, GameObject objectToBeSentToActor);
        void OnInteractionStay(DetectionType type, GameObject objectToBeSentToActor);
        void OnInteractionExit(DetectionType type, GameObject objectToBeSentToActor);
    }
}
