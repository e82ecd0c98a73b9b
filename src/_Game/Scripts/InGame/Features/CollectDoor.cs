/*
 * Trigger volume that reacts to collectable stacks which are not in the pool, and asks the player
 * to trigger everything, collect all colors from the stack, or send the stack out, chosen by two
 * serialized flags.
 */
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.PlayerScripts;
using UnityEngine;

namespace _Game.Scripts.InGame.Features
{
    public class CollectDoor : MonoBehaviour
    {
        /// <summary>
        /// triggerAll takes precedence over isAddDoor.
        /// </summary>
        [SerializeField] private bool triggerAll = false;
        [SerializeField] private bool isAddDoor = false;
        

        private Player Player => Player.Instance;
        
        private void OnTriggerEnter(Collider other)
        {
            var col = other.GetComponent<CollectableStack>();
            if (col == null) return;
            // Pooled stacks are ignored.
            if (col.CollectableStates != CollectableStates.InPool) OnTriggered(col);
        }

        private void OnTriggered(CollectableStack collectable)
        {
            if (triggerAll)
            {
                Player.TriggerAll();
                return;
            }

            if (isAddDoor) Player.CollectAllColors(collectable);
            else Player.OutAll(collectable);
        }
    }
}
