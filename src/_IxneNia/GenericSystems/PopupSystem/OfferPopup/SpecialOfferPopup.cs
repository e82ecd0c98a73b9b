using _IxneNia.GenericSystems.PopupSystem.Cards;
using _IxneNia.GenericSystems.PopupSystem.Core;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using IxneNia.GenericSystems.GenericEnums;
using UnityEngine;

namespace _IxneNia.GenericSystems.PopupSystem.OfferPopup
{
    /// <summary>
    /// Popup that shows one offer on its offer card. It is locked while it has no offer or its
    /// offer was claimed.
    /// </summary>
    public class SpecialOfferPopup : PopupBase
    {
        [SerializeField] private OfferCard offerCard;

        public OfferCard OfferCard => offerCard;

        public override bool IsLocked => offerCard.CurrentPopupOffer == null ||
                                         offerCard.RewardedPopupButtonPurchaseType == RewardedPopupButtonPurchaseType.Claimed;

        public void SetCard(IPopupOffer popupOffer) => offerCard.SetOffer(popupOffer);
    }
}
