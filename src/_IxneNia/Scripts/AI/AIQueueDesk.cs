using UnityEngine;

namespace _IxneNia.Scripts.AI
{
    /// <summary>
    /// A service desk: characters line up at its queue points and are served one at a time.
    /// </summary>
    public class AIQueueDesk : AIQueueObject
    {
        public override void FireOnQueue()
        {
            base.FireOnQueue();
            Debug.Log($"{name}: {QueueCount} in queue");
        }
    }
}
