namespace _IxneNia.GenericSystems.PopupSystem.OfferPopup
{
    /// <summary>
    /// The special offer the popup manager keeps for a single showing.
    /// </summary>
    public class OneTimeSpecialOffer : TestPopupOffer
    {
    }
}
