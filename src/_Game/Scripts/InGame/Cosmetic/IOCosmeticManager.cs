/*
 * Gives the IO match a read-only view of the cosmetics the store saves. Init loads the save once
 * and builds the costume and accessory lists with each default item in front. The getters then
 * filter those lists by the saved flags and the saved current names. Init must run before any
 * other member, because the lists and the save stay null until then. The save is not read again,
 * so anything written after Init is not seen until Init runs again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;
using _Game.Scripts.InGame.ManagerSystem;
using _IxneNia.Scripts.Helpers;

namespace _Game.Scripts.InGame.Cosmetic
{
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

        /// <summary>
        /// Builds a new list on each call, but the items are the same asset objects, not copies.
        /// </summary>
        public List<CosmeticData> Cosmetics => _allCostumeDataClone.Concat<CosmeticData>(_allAccessoryDataClone).ToList();

        /// <summary>
        /// Reads the cosmetics save the store writes; the defaults come first in the lists.
        /// </summary>
        public void Init(ResourceContainer resourceContainer)
        {
            Instance = this;
            _resourceContainer = resourceContainer;
            _saveData = _saveManager.Load<CosmeticSaveData>();
            var cosmetics = resourceContainer.CosmeticResource;
            // Prepend puts the default at index 0, which the player getters fall back to. If the
            // default is also in the collection, it appears twice.
            _allCostumeDataClone = cosmetics.CostumeCollection.Prepend(cosmetics.CostumeContainer.DefaultCostumeData).ToList();
            _allAccessoryDataClone = cosmetics.AccessoryCollection.Prepend(cosmetics.AccessoryContainer.DefaultAccessoryData).ToList();
            IsInit = true;
        }

        /// <summary>
        /// The worn costume and those bought or unlocked, by the flags the store saves.
        /// </summary>
        public List<CostumeData> GetUnlockedCostumeList()
        {
            // Looks up flags by item name. A name with no entry counts as not owned.
            var flags = CosmeticEncoder.GetCosmeticFlags(_saveData.CostumeDatasKey);
            // The worn item is kept even without flags, so the list holds at least one item.
            // GetPlayerCostumeData runs once per item, and each run searches the whole list.
            return _allCostumeDataClone.Where(c => c == GetPlayerCostumeData() || IsOwned(flags, c)).ToList();
        }

        /// <summary>
        /// Being bought or being unlocked is enough. Other flags, such as being allowed for
        /// purchase, are ignored.
        /// </summary>
        private static bool IsOwned(Dictionary<string, CosmeticFlags> flags, CosmeticData cosmetic)
        {
            return flags.TryGetValue(cosmetic.Name, out var flag) && (flag.IsBought || flag.IsUnlocked);
        }

        /// <summary>
        /// Returns the internal list itself, so a caller that changes it changes what every getter
        /// sees.
        /// </summary>
        public List<CostumeData> GetAllCostumeList() => _allCostumeDataClone;

        public List<AccessoryData> GetUnlockedAccessoryList()
        {
            var flags = CosmeticEncoder.GetCosmeticFlags(_saveData.AccessoryDatasKey);
            return _allAccessoryDataClone.Where(a => a == GetPlayerAccessoryData() || IsOwned(flags, a)).ToList();
        }

        public List<AccessoryData> GetAllAccessoryList() => _allAccessoryDataClone;


        /// <summary>
        /// The costume the player wears, the default one until another is chosen.
        /// </summary>
        public CostumeData GetPlayerCostumeData()
        {
            // Example: if the saved name is null or matches no item, the result is index 0, the
            // default costume.
            return _allCostumeDataClone.Find(c => c.Name == _saveData.CurrentCostumeName) ?? _allCostumeDataClone[0];
        }

        public AccessoryData GetPlayerAccessoryData()
        {
            return _allAccessoryDataClone.Find(a => a.Name == _saveData.CurrentAccessoryName) ?? _allAccessoryDataClone[0];
        }
    }
}
