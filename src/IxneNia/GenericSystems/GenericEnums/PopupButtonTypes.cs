namespace IxneNia.GenericSystems.GenericEnums
{
    public enum PopupButtonInteractionType
    {
        Direct,
        WithTimer,
        Standard
    }

    /// <summary>
    /// None is last, so the zero value is Single, not None.
    /// </summary>
    public enum RewardedPopupButtonPurchaseType
    {
        Single,
        Multiple,
        None,
        Normal
    }
}
