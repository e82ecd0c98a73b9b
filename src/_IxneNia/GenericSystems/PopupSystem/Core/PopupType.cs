/*
 * Twelve popup kinds, valued 0 (PopupClaim) through 11 (UpgradeOffer) in declaration order;
 * reordering them changes each member's integer value.
 */
namespace _IxneNia.GenericSystems.PopupSystem.Core
{
    public enum PopupType
    {
        PopupClaim,
        PopupUpgrade,
        LessonMenu,
        ReminderMenu,
        Offer,
        PoolShopMenu,
        CooldownPopup,
        PopupUpgradeSingle,
        MiniOffer,
        OfferCentered,
        OfferZoneCentered,
        UpgradeOffer,
    }
}
