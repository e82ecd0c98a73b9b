using System.Collections.Generic;
using _IxneNia.GenericSystems.PopupSystem.PopupMenus;
using _IxneNia.GenericSystems.UpgradeSystem;

namespace _IxneNia.GenericSystems.PopupSystem.ReminderPopup
{
    /// <summary>
    /// Reminds of the given upgrades with a card for each.
    /// </summary>
    public class UpgradeReminderPopup : UpgradePopupMenuBase
    {
        public void Set(List<UpgradeBase> upgradeList) => LoadUpgrades(upgradeList);
    }
}
