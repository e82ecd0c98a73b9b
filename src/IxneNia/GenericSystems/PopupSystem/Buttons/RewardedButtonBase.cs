using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    /// <summary>
    /// Button for rewarded-ad actions: a press asks for an ad and the card hears how it ended.
    /// </summary>
    public class RewardedButtonBase : PopupButtonBase, IAdReward
    {
        //This class is created for making rewarded buttons
        public override void OnButtonPressed() => GameManager.Instance.AdManager.RewardAd(this);

        /// <summary>
        /// The button can no longer be pressed and shows its finished state.
        /// </summary>
        public void SetButtonToEnd()
        {
            button.interactable = false;
            OnFinished();
        }

        public virtual void OnReward() => TargetCard.OnRewardedFinished();

        public virtual void OnRewardFailed() => TargetCard.OnRewardedFailed();

        public void OnRewardSkipped() => OnRewardFailed();

        public string GetRewardName() => TargetCard.GetCardName();

        public float GetRewardAmount() => 1;
    }
}
