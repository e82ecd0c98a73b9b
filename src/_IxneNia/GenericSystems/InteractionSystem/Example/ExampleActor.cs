/*
 * Sample InteractionActor subclass showing how to react to detections by overriding
 * OnInteractionEnter. It only writes log lines and changes no game state.
 */
using _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem;
using UnityEngine;

namespace _IxneNia.GenericSystems.InteractionSystem.Example
{
    /// <summary>
    /// Routes each detection to a handler by its DetectionType; each handler logs what the actor met.
    /// </summary>
    public class ExampleActor : InteractionActor
    {
        /// <summary>
        /// Receives the detection type together with the object that was detected.
        /// </summary>
        public override void OnInteractionEnter(DetectionType type, GameObject objectToBeSentToActor)
        {
            switch (type)
            {
                case DetectionType.Coin:
                    CoinEnter(objectToBeSentToActor);
                    break;
                case DetectionType.Obstacle:
                    ObstacleEnter(objectToBeSentToActor);
                    break;
                // Types other than Coin and Obstacle are ignored.
                default:
                    break;
            }
        }

        private void CoinEnter(GameObject objectToBeSentToActor)
        {
            // Logs this actor's name followed by the other object's name.
            Debug.Log(name + " collected coin " + objectToBeSentToActor.name);
        }

        private void ObstacleEnter(GameObject objectToBeSentToActor)
        {
            Debug.Log(name + " hit obstacle " + objectToBeSentToActor.name);
        }
    }
}
