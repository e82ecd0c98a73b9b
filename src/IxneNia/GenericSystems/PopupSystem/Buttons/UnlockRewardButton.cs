namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    /// <summary>
    /// Rewarded button that counts the ads watched toward unlocking its card.
    /// </summary>
    public class UnlockRewardButton : RewardedButtonBase
    {
        public override void OnReward() => TargetCard.OnUnlockRewardedFinished();

        public override void OnRewardFailed() => TargetCard.OnUnlockRewardFailed();
    }
}
