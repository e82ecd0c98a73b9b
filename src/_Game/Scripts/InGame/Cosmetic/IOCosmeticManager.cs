using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;
using _Game.Scripts.InGame.ManagerSystem;
using _IxneNia.Scripts.Helpers;

namespace _Game.Scripts.InGame.Cosmetic
{
    /// <summary>
    /// Holds the player's cosmetic save state and cloned lists of all costumes and accessories,
    /// reached through the manager system.
    /// </summary>
    public class IOCosmeticManager : MonoBehaviour, IManager, IMarkerObject
    {
        private ResourceContainer _resourceContainer;
        private CosmeticSaveData _saveData;

        private readonly CosmeticLocalDiskSaveManager _saveManager = new CosmeticLocalDiskSaveManager();
        private List<CostumeData> _allCostumeDataClone;
        private List<AccessoryData> _allAccessoryDataClone;

        public int InstanceID { get; private set; }
        public bool IsInit { get; private set; }
        public static IOCosmeticManager Instance { get; private set; }

        /// <summary>
        /// The unlocked costumes and accessories together.
        /// </summary>
        public List<CosmeticData> ObtainedCosmetics => GetUnlockedCostumeList().Concat<CosmeticData>(GetUnlockedAccessoryList()).ToList();

        public List<CosmeticData> Cosmetics => _allCostumeDataClone.Concat<CosmeticData>(_allAccessoryDataClone).ToList();

        /// <summary>
        /// Reads the cosmetics save the store writes; without one, only the defaults are owned.
        /// </summary>
        public void Init(ResourceContainer resourceContainer)
        {
            Instance = this;
            _resourceContainer = resourceContainer;
            _saveData = File.Exists(_saveManager.GetInGameSaveDataPath()) ? _saveManager.Load<CosmeticSaveData>() : new CosmeticSaveData();
            _allCostumeDataClone = new List<CostumeData>(resourceContainer.CosmeticResource.CostumeContainer.CostumeDataList);
            _allAccessoryDataClone = new List<AccessoryData>(resourceContainer.CosmeticResource.AccessoryContainer.AccessoryDataList);
            IsInit = true;
        }

        public List<CostumeData> GetUnlockedCostumeList()
        {
            return _allCostumeDataClone.Where(c => c == GetPlayerCostumeData() || _saveData.CostumeList != null && _saveData.CostumeList.Contains(c.CosmeticID)).ToList();
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that edits it changes the
        /// manager's list.
        /// </summary>
        public List<CostumeData> GetAllCostumeList() => _allCostumeDataClone;

        public List<AccessoryData> GetUnlockedAccessoryList()
        {
            return _allAccessoryDataClone.Where(a => a == GetPlayerAccessoryData() || _saveData.AccessoryList != null && _saveData.AccessoryList.Contains(a.CosmeticID)).ToList();
        }

        /// <summary>
        /// Returns the stored list itself, so edits by a caller reach the manager's list.
        /// </summary>
        public List<AccessoryData> GetAllAccessoryList() => _allAccessoryDataClone;


        /// <summary>
        /// The costume the player wears, the default one until another is chosen.
        /// </summary>
        public CostumeData GetPlayerCostumeData()
        {
            return _allCostumeDataClone.Find(c => c.CosmeticID == _saveData.CurrentCostume) ?? _resourceContainer.CosmeticResource.CostumeContainer.DefaultCostumeData;
        }

        public AccessoryData GetPlayerAccessoryData()
        {
            return _allAccessoryDataClone.Find(a => a.CosmeticID == _saveData.CurrentAccessory) ?? _resourceContainer.CosmeticResource.AccessoryContainer.DefaultAccessoryData;
        }
    }
}
