/*
 * Two popup priorities; Normal, the first member, is the enum's default value.
 */
namespace _IxneNia.GenericSystems.PopupSystem.Core
{
    public enum PopupPriority
    {
        Normal,
        High,
    }
}
