/*
 * An IPopupOffer component whose members return fixed values whatever its state: null for the
 * name, sprite, GameObject and every action, zero for the duration, rewarded count and money
 * amount, the default purchase type, and false for buying with money.
 */
using System;
using IxneNia.GenericSystems.GenericEnums;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using UnityEngine;

namespace _IxneNia.GenericSystems.PopupSystem.OfferPopup
{
	public class TestPopupOffer : MonoBehaviour, IPopupOffer
	{
		public void RegisterAction()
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

		public int GetDuration()
		{
			return 0;
		}

		public RewardedPopupButtonPurchaseType GetRewardedPopupPurchaseType()
		{
			return default;
		}

		public int GetRewardedCountToUnlock()
		{
			return 0;
		}

		/// <summary>
		/// With false here, the offer reports that it cannot be bought with money.
		/// </summary>
		public bool CanPurchaseWithMoney()
		{
			return false;
		}

		public int GetPurchaseMoneyAmount()
		{
			return 0;
		}

		public System.Action DeclineAction;
		public System.Action ClaimAction;
		public System.Action OnOfferUnlockRewardedEnd;
	}
}
