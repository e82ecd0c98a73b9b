/*
 * Two enums for popup buttons, one for interaction modes and one for rewarded purchase kinds, all
 * taking their default zero-based numbers.
 */
namespace IxneNia.GenericSystems.GenericEnums
{
    public enum PopupButtonInteractionType
    {
        Direct,
        WithTimer,
        Standard,
        SkipAndDirectApply,
        Interactable,
        NonInteractable,
        MinigameOrNotInteractable
    }

    public enum RewardedPopupButtonPurchaseType
    {
        Single,
        Multiple,
        None,
        Normal,
        Claimed,
        Diamond,
        Both,
        EXTRAMONEY
    }
}
