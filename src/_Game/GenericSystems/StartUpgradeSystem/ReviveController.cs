using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.InGame.PlayerScripts;
using UnityEngine;
using UnityEngine.UI;

namespace _Game.GenericSystems.StartUpgradeSystem
{
    /// <summary>
    /// Ad reward handler; the reward callbacks do nothing.
    /// </summary>
    public class ReviveController : MonoBehaviour,IAdReward
    {
        [SerializeField] private Button reviveButton;

        private Player Player => GameBase.Instance.Player;

        private void Awake()
        {

        }

        public void OnButtonPressed()
        {
            
        }

        public void OnReward()
        {

        }

        public void OnRewardFailed()
        {
        }

        public void OnRewardSkipped()
        {
        }

        /// <summary>
        /// Name and amount describe one revive per reward.
        /// </summary>
        public string GetRewardName()
        {
            return "Revive";
        }

        public float GetRewardAmount()
        {
            return 1;
        }
    }
}
