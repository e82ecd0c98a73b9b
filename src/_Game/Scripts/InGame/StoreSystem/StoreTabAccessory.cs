/*
 * Builds one accessory button per entry in the cosmetic manager's accessory list under the tab's
 * item container and keeps them in _tabButtonList. A click on any button shows its accessory in
 * the showroom and redraws every button. StoreItemListAccessory reads the list, so Initialize must
 * run first; OpenTab instead rebuilds the list from the container's children when it has not run.
 */
using System.Collections.Generic;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Controllers;
using _Game.Scripts.InGame.Cosmetic.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.StoreSystem
{
    public class StoreTabAccessory : StoreTabBase
    {
        [SerializeField]
        protected StoreItemButtonAccessory storeItemButtonAccessory;
        
        private List<AccessoryData> _dataList;
        private List<StoreItemButtonAccessory> _tabButtonList;

        public event UnityAction<StoreTabAccessory> OnSelect;

        /// <summary>
        /// The tab's item: the worn accessory's button when it is in this tab, else the first.
        /// </summary>
        public StoreItemButtonAccessory StoreItemListAccessory =>
            _tabButtonList.Find(x => x.ContainedItemData == CosmeticManager.Instance.GetCurrentAccessoryData()) ?? _tabButtonList[0];

        public override void Initialize(CosmeticResources cosmeticResources)
        {
            base.Initialize(cosmeticResources);
            
            _dataList = CosmeticManager.Instance.GetAccessoryDataList();
            _tabButtonList = new List<StoreItemButtonAccessory>();
            
            _dataList.ForEach((data =>
            {
                var button = Instantiate(storeItemButtonAccessory, itemButtonParent);
                button.name = data.Name;
                // The default flag marks the default accessory by its name.
                button.Initialize(itemButtonSprite, data, data.Name == DefaultCosmeticNames.Accessory);

                _tabButtonList.Add(button);
                
                // The handler captures this iteration's data, so each button shows its own
                // accessory.
                button.OnItemSelect += (_, _) =>
                {
                    // Searches the scene on every click; a scene with no showroom throws here.
                    FindObjectOfType<StoreCosmeticController>().ShowCosmetic(tabCosmeticType, data);
                    
                    // Redrawing every button resets each item image to its showedSprite, including
                    // one marked by Selected.
                    _tabButtonList.ForEach((storeItemButtonAccessory =>
                    {
                        storeItemButtonAccessory.UpdateButton();
                    }));
                };
            }));
            
            
            // Runs after all buttons exist, so the worn accessory's selected look is drawn over
            // its first drawing.
            _tabButtonList.ForEach((storeItemButtonAccessory =>
            {
                storeItemButtonAccessory.CheckIsCurrent();
            }));
        }
        
        protected override void OpenTab()
        {
            base.OpenTab();
            
            // Marks the first child in the hierarchy, not the worn item, and throws if the
            // container is empty; the redraw below resets its item image, so only the selected
            // background remains.
            itemButtonParent.GetChild(0).GetComponent<StoreItemButtonAccessory>().Selected();
            
            // Null only when OpenTab runs before Initialize; the list is then filled from the
            // buttons already under the container.
            if (_tabButtonList == null)
            {
                _tabButtonList = new List<StoreItemButtonAccessory>();
                
                for (int i = 0; i < itemButtonParent.childCount; i++)
                {
                    _tabButtonList.Add(itemButtonParent.GetChild(i).GetComponent<StoreItemButtonAccessory>());
                }
            }
            
            _tabButtonList.ForEach((storeItemButtonAccessory =>
            {
                storeItemButtonAccessory.UpdateButton();
            }));

            // Raised after the base OnTabOpen, once every button is redrawn.
            OnSelect?.Invoke(this);
        }

        public List<StoreItemButtonAccessory> GetItemButtonList()
        {
            // Returns the live list, so a caller's changes affect the tab's own list.
            return _tabButtonList;
        }
    }
}
