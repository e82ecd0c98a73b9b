using System.Collections.Generic;
using UnityEngine;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;
using _Game.Scripts.InGame.ManagerSystem;
using IxneNia.Scripts.Helpers;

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

        private readonly CosmeticLocalDiskSaveManager _saveManager;
        private List<CostumeData> _allCostumeDataClone;
        private List<AccessoryData> _allAccessoryDataClone;

        public int InstanceID { get; private set; }
        public bool IsInit { get; private set; }

        public void Init(ResourceContainer resourceContainer)
        {
        }

        public List<CostumeData> GetUnlockedCostumeList()
        {
            return null;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that edits it changes the
        /// manager's list.
        /// </summary>
        public List<CostumeData> GetAllCostumeList() => _allCostumeDataClone;

        public List<AccessoryData> GetUnlockedAccessoryList()
        {
            return null;
        }

        /// <summary>
        /// Returns the stored list itself, so edits by a caller reach the manager's list.
        /// </summary>
        public List<AccessoryData> GetAllAccessoryList() => _allAccessoryDataClone;


        public CostumeData GetPlayerCostumeData()
        {
            return null;
        }

        public AccessoryData GetPlayerAccessoryData()
        {
            return null;
        }
    }
}
