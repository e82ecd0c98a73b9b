/*
 * Ends the player's run when a collider carrying a FinishCarpet component enters this object's
 * trigger, by calling Finish on the shared Player instance.
 */
using _Game.Scripts.InGame.EnvironmentScripts;
using _Game.Scripts.InGame.PlayerScripts;
using UnityEngine;

namespace _Game.Scripts.InGame.Bonus
{
    public class FinishLine : MonoBehaviour
    {
        // Singleton 
        private Player Player => Player.Instance;
        
        private void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent(out FinishCarpet finishCarpet))
            {
                Player.Finish();
            }
        }
    }
}
