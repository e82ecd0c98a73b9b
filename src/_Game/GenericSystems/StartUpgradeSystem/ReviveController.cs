/*
 * Connects a button to a rewarded ad request through GameManager's AdManager, passing this object
 * as the IAdReward that receives the result. When the reward completes, it calls Revive on the
 * current Player. A failed or skipped ad does nothing. The reward reports the name "Revive" and an
 * amount of 1.
 */
using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace _Game.GenericSystems.StartUpgradeSystem
{
    /// <summary>
    /// The lose screen's revive button: a watched ad revives the player, who closes the lose screen.
    /// </summary>
    public class ReviveController : MonoBehaviour,IAdReward
    {
        [SerializeField] private Button reviveButton;

        /// <summary>
        /// This reads Player.Instance on every access, so Revive goes to whichever player is
        /// current when the ad finishes.
        /// </summary>
        private Player Player => Player.Instance;

        private void Awake()
        {
            // The listener is added in Awake and is never removed.
            reviveButton.onClick.AddListener(OnButtonPressed);
        }

        public void OnButtonPressed()
        {
            GameManager.Instance.AdManager.RewardAd(this);
        }

        public void OnReward()
        {
            Player.Revive();
        }

        public void OnRewardFailed()
        {
        }

        public void OnRewardSkipped()
        {
        }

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
