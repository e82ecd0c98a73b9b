namespace _IxneNia.GenericSystems.PopupSystem.OfferPopup
{
    /// <summary>
    /// The small offer popup, placed at the manager's mini offer spot.
    /// </summary>
    public class MiniOfferPopup : SpecialOfferPopup
    {
    }
}
