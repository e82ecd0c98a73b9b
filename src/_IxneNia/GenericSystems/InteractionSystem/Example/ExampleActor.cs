using _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem;
using UnityEngine;

namespace _IxneNia.GenericSystems.InteractionSystem.Example
{
    /// <summary>
    /// Routes each detection to a handler by its DetectionType. The handlers are empty, so an
    /// interaction only reaches the actor and has no effect yet.
    /// </summary>
    public class ExampleActor : InteractionActor
    {
        public override void OnInteractionEnter(DetectionType type, GameObject objectToBeSentToActor)
        {
            switch (type)
            {
                case DetectionType.CoinCollection:
                    CoinEnter(objectToBeSentToActor);
                    break;
                case DetectionType.Obstacle:
                    ObstacleEnter(objectToBeSentToActor);
                    break;
                // Any other detection type is ignored.
                default:
                    break;
            }
        }

        private void CoinEnter(GameObject objectToBeSentToActor)
        {
        }

        private void ObstacleEnter(GameObject objectToBeSentToActor)
        {
        }
    }
}
