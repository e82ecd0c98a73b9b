/*
 * Abstract subtype of PopupBase that declares no members of its own.
 */
using _IxneNia.GenericSystems.PopupSystem.Core;
namespace _IxneNia.GenericSystems.PopupSystem.ReminderPopup
{
    public abstract class ReminderPopupBase : PopupBase
    {
    }
}
