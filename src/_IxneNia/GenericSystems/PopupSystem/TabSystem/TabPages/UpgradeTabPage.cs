/*
 * Tab page that, each time it opens, asks the nearest UpgradePopupMenuBase up its parent chain to
 * load its inspector list of upgrade types under its card spawn root; closing does nothing.
 */
using System.Collections.Generic;
using _IxneNia.GenericSystems.PopupSystem.PopupMenus;
using _IxneNia.GenericSystems.UpgradeSystem;
using UnityEngine;
using UnityEngine.Serialization;
namespace _IxneNia.GenericSystems.PopupSystem.TabSystem.TabPages
{
    public class UpgradeTabPage : TabPageBase
    {
        [SerializeField]
        private List<UpgradeType> upgradeTypeList;
        public List<UpgradeType> UpgradeTypeList => upgradeTypeList;

        [SerializeField]
        private Transform upgradeCardSpawnRoot;
        public Transform UpgradeCardSpawnRoot => upgradeCardSpawnRoot;

        public override void OnPageOpened()
        {
            // GetComponentInParent checks this object first, then its ancestors.
            GetComponentInParent<UpgradePopupMenuBase>().LoadUpgradeList(upgradeTypeList, upgradeCardSpawnRoot);
        }

        public override void OnPageClosed()
        {
        }
    }
}
