using System;
using _Game.Scripts.Managers;
using IxneNia.GenericSystems.GenericEnums;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using _IxneNia.GenericSystems.UpgradeSystem;
using UnityEngine;

namespace _IxneNia.GenericSystems.PopupSystem.OfferPopup
{
	/// <summary>
	/// Offers the next level of one upgrade. Plain class rather than a MonoBehaviour, so it has no
	/// GameObject of its own; GetMyGameObject returns null.
	/// </summary>
	public class UpgradePopupOffer : IPopupOffer
	{
		/// <summary>
		/// The upgrade this offer presents.
		/// </summary>
		private UpgradeBase _upgradeBase;
		private GameManager GameManager => GameManager.Instance;

		public UpgradePopupOffer(UpgradeBase upgradeBase)
		{
			_upgradeBase = upgradeBase;
		}

		private void Rewarded()
		{
		}

		private void GetReward()
		{
			GameManager.UpgradeManager.LevelUpAndSave(_upgradeBase.UpgradeKeyName);
			OnClaimed?.Invoke();
		}

		public string GetOfferName()
		{
			return _upgradeBase.GetNameText();
		}

		public Sprite GetOfferSprite()
		{
			return _upgradeBase.UpgradeSprite;
		}

		public Action OnOfferDeclinedAction()
		{
			return OnDeclined;
		}

		public Action OnOfferClaimedAction()
		{
			return GetReward;
		}

		public Action OnOfferRewardedFinishedAction()
		{
			return RewardedFinishedAction;
		}

		public Action OnOfferUnlockRewardedEndAction()
		{
			return OnOfferUnlockRewardedEnd;
		}

		public GameObject GetMyGameObject()
		{
			return null;
		}

		public int GetDuration()
		{
			return (int)_upgradeBase.UpgradeDuration;
		}

		public RewardedPopupButtonPurchaseType GetRewardedPopupPurchaseType()
		{
			return _upgradeBase.RewardedPopupPurchaseType;
		}

		public int GetRewardedCountToUnlock()
		{
			return _upgradeBase.RewardedCountToUnlock;
		}

		/// <summary>
		/// Money buys it unless the upgrade is sold only for rewarded ads.
		/// </summary>
		public bool CanPurchaseWithMoney()
		{
			return !_upgradeBase.PurchaseByOnlyRewarded;
		}

		public int GetPurchaseMoneyAmount()
		{
			return _upgradeBase.CurrentCostInt;
		}

		/// <summary>
		/// Public callback fields that the Action getters hand out; claiming levels the upgrade up
		/// first.
		/// </summary>
		public System.Action OnDeclined;
		public System.Action OnClaimed;
		public System.Action RewardedFinishedAction;
		public System.Action OnOfferUnlockRewardedEnd;
	}
}
