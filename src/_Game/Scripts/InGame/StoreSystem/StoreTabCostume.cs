/*
 * Builds one costume button per costume that the cosmetic manager lists when Initialize runs, then
 * refreshes every button and raises OnSelect each time the tab opens. Initialize must run before
 * the tab opens or the buttons are read, since both lists stay null until then.
 */
using System.Collections.Generic;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Data;
using UnityEngine;
using UnityEngine.Events;

namespace _Game.Scripts.InGame.StoreSystem
{
    public class StoreTabCostume : StoreTabBase
    {
        [SerializeField] protected StoreItemButtonCostume storeItemButtonCostume;
        private List<CostumeData> _dataList;
        /// <summary>
        /// Filled in the same order as _dataList, with one button for each data entry.
        /// </summary>
        private List<StoreItemButtonCostume> _tabButtonList;
        public event UnityAction<StoreTabCostume> OnSelect;

        /// <summary>
        /// The tab's item: the worn costume's button when it is in this tab, else the first.
        /// </summary>
        public StoreItemButtonCostume StoreItemListCostume =>
            _tabButtonList.Find(x => x.ContainedItemData == CosmeticManager.Instance.GetCurrentCostumeData()) ?? _tabButtonList[0];

        public override void Initialize(CosmeticResources cosmeticResources)
        {
            _dataList = CosmeticManager.Instance.GetCostumeDataList();
            _tabButtonList = new List<StoreItemButtonCostume>();
            
            foreach (var data in _dataList)
            {
                StoreItemButtonCostume button = Instantiate(storeItemButtonCostume, itemButtonParent);
                button.name = data.Name;
                // The last argument is true only for the costume whose name equals the default
                // costume name.
                button.Initialize(itemButtonSprite, data, data.Name == DefaultCosmeticNames.Costume);
                _tabButtonList.Add(button);
            }
        }

        protected override void OpenTab()
        {
            base.OpenTab();
            foreach (var data in _dataList)
            {
                // Find takes the first button with a matching name, so with duplicate names the
                // same button is refreshed more than once.
                _tabButtonList
                    .Find(x => x.ContainedItemData.Name == data.Name)
                    .UpdateButton();
            }

            // Raised after the refresh, so listeners see updated buttons.
            OnSelect?.Invoke(this);
        }
        
        public List<StoreItemButtonCostume> GetItemButtonList()
        {
            // Returns the tab's own list, so changes to it change the tab's buttons.
            return _tabButtonList;
        }
    }
}
