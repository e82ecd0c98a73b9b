/*
 * Describes a pool shop product: its name, sprite and GameObject, and Action delegates for
 * decline, claim and claim revert that a caller invokes. It also gives the purchase and button
 * types, the rewarded unlock count, level limits, cost and duration.
 */
using UnityEngine;
using System;
using IxneNia.GenericSystems.GenericEnums;

namespace _IxneNia.GenericSystems.PopupSystem.Interfaces
{
    public interface IPoolShopProduct
    {
        string GetName();
        Sprite GetSprite();
        Action OnDeclinedAction();
        Action OnClaimedAction();
        Action OnClaimedRevertAction();
        GameObject GetMyGameObject();
        int GetDuration();
        RewardedPopupButtonPurchaseType GetRewardedPopupPurchaseType();
        PopupButtonInteractionType GetPopupButtonInteractionType();
        int GetRewardedCountToUnlock();
        int GetLevel();
        int GetMaxReachableLevel();
        int GetMaxLevelForMoney();
        int GetCost();
    }
}
