/*
 * A detector with an ID whose CheckInteraction matches the EventHandler signature.
 */
using System;

namespace _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem.System
{
    public interface IInteractionDetector
    {
        int InstanceID { get; }
        void CheckInteraction(object sender, EventArgs eventArgs);
    }
}
