using _Game.GenericSystems.MonetizationSystems.Interfaces;
using Publisher;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// Shows rewarded ads and hands each outcome to the reward that asked for it.
    /// </summary>
    public class AdManager
    {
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
