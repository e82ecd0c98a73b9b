/*
 * Describes a popup offer: its name, sprite and GameObject, and Action delegates for decline,
 * claim, rewarded finish and unlock end. It also gives the duration, purchase type and unlock
 * count, and whether money can buy it and for what amount.
 */
using UnityEngine;
using System;
using IxneNia.GenericSystems.GenericEnums;

namespace _IxneNia.GenericSystems.PopupSystem.Interfaces
{
    public interface IPopupOffer
    {
        string GetOfferName();
        Sprite GetOfferSprite();
        Action OnOfferDeclinedAction();
        Action OnOfferClaimedAction();
        Action OnOfferRewardedFinishedAction();
        Action OnOfferUnlockRewardedEndAction();
        GameObject GetMyGameObject();
        int GetDuration();
        RewardedPopupButtonPurchaseType GetRewardedPopupPurchaseType();
        int GetRewardedCountToUnlock();
        bool CanPurchaseWithMoney();
        int GetPurchaseMoneyAmount();
    }
}
