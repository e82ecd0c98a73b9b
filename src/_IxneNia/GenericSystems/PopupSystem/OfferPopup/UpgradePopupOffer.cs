using System;
using _Game.Scripts.Managers;
using _IxneNia.GenericSystems.GenericEnums;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using _IxneNia.GenericSystems.UpgradeSystem;
using UnityEngine;

namespace _IxneNia.GenericSystems.PopupSystem.OfferPopup
{
	/// <summary>
	/// Plain class rather than a MonoBehaviour, so it has no GameObject of its own; GetMyGameObject
	/// returns null.
	/// </summary>
	public class UpgradePopupOffer : IPopupOffer
	{
		/// <summary>
		/// The upgrade this offer presents; none of the shown members read it.
		/// </summary>
		private UpgradeBase _upgradeBase;
		/// <summary>
		/// Always null, so any member dereferencing it would throw a NullReferenceException.
		/// </summary>
		private GameManager GameManager => null;

		private void Rewarded()
		{
		}

		private void GetReward()
		{
		}

		public string GetOfferName()
		{
			return null;
		}

		public Sprite GetOfferSprite()
		{
			return null;
		}

		public Action OnOfferDeclinedAction()
		{
			return null;
		}

		public Action OnOfferClaimedAction()
		{
			return null;
		}

		public Action OnOfferRewardedFinishedAction()
		{
			return null;
		}

		public Action OnOfferUnlockRewardedEndAction()
		{
			return null;
		}

		public GameObject GetMyGameObject()
		{
			return null;
		}

		/// <summary>
		/// Returns zero, so a popup that uses this value as a duration gets none.
		/// </summary>
		public int GetDuration()
		{
			int result = default(int);
			return result;
		}

		public RewardedPopupButtonPurchaseType GetRewardedPopupPurchaseType()
		{
			RewardedPopupButtonPurchaseType result = default(RewardedPopupButtonPurchaseType);
			return result;
		}

		/// <summary>
		/// Returns zero, so no rewarded ads are asked for before unlocking.
		/// </summary>
		public int GetRewardedCountToUnlock()
		{
			int result = default(int);
			return result;
		}

		/// <summary>
		/// Returns false, so the money purchase path is never offered, whatever
		/// GetPurchaseMoneyAmount reports.
		/// </summary>
		public bool CanPurchaseWithMoney()
		{
			bool result = default(bool);
			return result;
		}

		public int GetPurchaseMoneyAmount()
		{
			int result = default(int);
			return result;
		}

		/// <summary>
		/// Public callback fields; the Action getters return null rather than these, so subscribers
		/// here are not reached through the interface.
		/// </summary>
		public System.Action OnDeclined;
		public System.Action OnClaimed;
		public System.Action RewardedFinishedAction;
		public System.Action OnOfferUnlockRewardedEnd;
	}
}
