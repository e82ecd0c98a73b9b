using _IxneNia.GenericSystems.AssetSystem.Core;
using _IxneNia.GenericSystems.GenericEnums;
using _IxneNia.GenericSystems.LanguageSystem;
using _IxneNia.GenericSystems.ManagerSystems;
using _IxneNia.GenericSystems.PopupSystem.Core;
using _Project.Scripts.PopupSystem.PopupManagers;
namespace _IxneNia.GenericSystems.PopupSystem.ReminderPopup
{
    /// <summary>
    /// Abstract with no members of its own. Each concrete reminder popup adds its own behavior on
    /// top of PopupBase.
    /// </summary>
    public abstract class ReminderPopupBase : PopupBase
    {
    }
}
