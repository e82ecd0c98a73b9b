using _Game.GenericSystems.MonetizationSystems.Interfaces;
using Publisher;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// Shows rewarded ads and hands each outcome to the reward that asked for it.
    /// </summary>
    public class AdManager
    {
        /// <summary>
        /// The ad network needs no start-up here, so it is ready at once and never raises
        /// OnInitCompleted.
        /// </summary>
        public bool InitCompleted => true;
        public event System.Action OnInitCompleted;

        public void RewardAd(IAdReward reward)
        {
            AdNetwork.ShowRewarded(reward.GetRewardName(), result =>
            {
                switch (result)
                {
                    case AdResult.Finished:
                        reward.OnReward();
                        break;
                    case AdResult.Skipped:
                        reward.OnRewardSkipped();
                        break;
                    default:
                        reward.OnRewardFailed();
                        break;
                }
            });
        }
    }
}
