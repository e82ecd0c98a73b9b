/*
 * Contract a reward implements: success, failure and skip callbacks plus its name and amount.
 */
namespace _Game.GenericSystems.MonetizationSystems.Interfaces
{
    public interface IAdReward
    {
        void OnReward();

        void OnRewardFailed();

        void OnRewardSkipped();

        string GetRewardName();

        float GetRewardAmount();
    }
}
