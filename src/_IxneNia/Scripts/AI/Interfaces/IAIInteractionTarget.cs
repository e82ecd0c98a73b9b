/*
 * AI interaction target with a duration, before and after hooks, and an OnInteraction event with a
 * method that fires it.
 */
using System;

namespace _IxneNia.Scripts.AI.Interfaces
{
    public interface IAIInteractionTarget
    {
        float InteractionTime { get; }
        void FireOnInteraction();
        void BeforeInteraction();
        void AfterInteraction();
        event EventHandler OnInteraction;
    }
}
