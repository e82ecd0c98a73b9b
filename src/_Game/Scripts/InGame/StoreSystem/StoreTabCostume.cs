using System.Collections.Generic;
using _Game.Scripts.InGame.Cosmetic.Data;
using UnityEngine;
using UnityEngine.Events;

namespace _Game.Scripts.InGame.StoreSystem
{
    public class StoreTabCostume : StoreTabBase
    {
        [SerializeField] protected StoreItemButtonCostume storeItemButtonCostume;
        private List<CostumeData> _dataList;
        private List<StoreItemButtonCostume> _tabButtonList;
        public event UnityAction OnCostumeTabOpen;

        public override void Initialize(CosmeticResources cosmeticResources)
        {
            _dataList = cosmeticResources.GetAllCostumeData();
            _tabButtonList = new List<StoreItemButtonCostume>();
            
            foreach (var data in _dataList)
            {
                StoreItemButtonCostume button = Instantiate(storeItemButtonCostume, content.transform);
                button.Initialize(data);
                _tabButtonList.Add(button);
            }
        }

        /// <summary>
        /// Initialize must run first; _dataList and _tabButtonList are only assigned there.
        /// </summary>
        protected override void OpenTab()
        {
            base.OpenTab();
            foreach (var data in _dataList)
            {
                // Buttons are matched by costume Name, so if two costumes share a Name only the
                // first matching button is updated.
                bool isHave = CosmeticPlayerPrefsManager.IsPCostumeHave(1, data.Name);
                _tabButtonList
                    .Find(x => x.GetButtonData().Name == data.Name)
                    .SetIsHaveCostume(isHave);
            }

            // Raised only after every button's owned state is refreshed, so listeners read current
            // ownership.
            OnCostumeTabOpen?.Invoke();
        }
        
        /// <summary>
        /// Returns the live list, so caller changes affect this tab.
        /// </summary>
        public List<StoreItemButtonCostume> GetItemButtonList()
        {
            return _tabButtonList;
        }
    }
}
