/*
 * Keeps the catalogue of costumes and accessories, their bought and unlocked flags, the current
 * selection and the end-of-game reward track, and persists them through a local save. Awake
 * publishes the instance. Init must then run once before any getter: it loads the save, builds the
 * name-keyed maps, checks the remote cost lists, applies saved flags, marks the current items
 * selected and builds the reward track. Every save writes the cached save object, while flag
 * updates first re-read the stored lists through the save manager. Selection changes are saved
 * first and then announced through both the C# events and EventManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;
using _Game.Scripts.InGame.CosmeticSpecialPower;
using _Game.Scripts.InGame.Features;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.InGame.StoreSystem;
using _Game.Scripts.Managers;
using IxneNia.Scripts;
using UnityEngine;
using UnityEngine.Events;

namespace _Game.Scripts.InGame.Cosmetic
{
    public class CosmeticManager : MonoBehaviour, IManager
    {
        /// <summary>
        /// Set in Awake; if several instances wake, the last one wins.
        /// </summary>
        public static CosmeticManager Instance { get; private set; }
        /// <summary>
        /// In this class only InitCurrents sets it, so it reflects the state when Init ran.
        /// </summary>
        public CosmeticData CurrentEndRewardedCosmeticData { get; private set; }
        /// <summary>
        /// Progress toward that reward, already clamped to 0..1.
        /// </summary>
        public float CurrentPercent { get; private set; }
        public bool IsInit { get; private set; }
        private int _maxLevel;
        private CosmeticResources _cosmeticResources;
        /// <summary>
        /// Cached save object loaded in Init. Every Save call writes this instance, so whatever it
        /// holds at that moment is what gets stored.
        /// </summary>
        private CosmeticSaveData _saveData;

        private readonly CosmeticLocalDiskSaveManager _saveManager = new CosmeticLocalDiskSaveManager();

        /// <summary>
        /// Runtime costume clones keyed by Name, built in InitDictionaries.
        /// </summary>
        private readonly Dictionary<string, CostumeData> _costumeDataDict = new Dictionary<string, CostumeData>();

        /// <summary>
        /// Accessories keyed by Name, including the default one.
        /// </summary>
        private readonly Dictionary<string, AccessoryData> _accessoryDataDict = new Dictionary<string, AccessoryData>();
        /// <summary>
        /// Reward track: key 0 is the default reward, odd keys hold costumes and skins, and even
        /// keys hold accessories.
        /// </summary>
        private readonly Dictionary<int, CosmeticData> _rewardDataDict = new Dictionary<int, CosmeticData>();


        public event UnityAction<CostumeData> OnChangeCurrentCostume;
        public event UnityAction<AccessoryData> OnChangeAccessoryCostume;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The maps must be built before the remote checks, the saved flags and the current-item
        /// lookups, because all of these index them by name.
        /// </summary>
        public void Init(ResourceContainer resourceContainer)
        {
            _cosmeticResources = resourceContainer.CosmeticResource;
            _saveData = _saveManager.Load<CosmeticSaveData>();

            // The player's level; a max level of 0 is replaced by 1.
            _maxLevel = LevelManager.Instance.LevelNumber == 0 ? 1 : LevelManager.Instance.LevelNumber;

            InitDictionaries();

            // A count mismatch is only logged; initialisation carries on.
            if (_cosmeticResources.CostumeCollection.Count * _cosmeticResources.AccessoryCollection.Count * 2 !=
                _cosmeticResources.RewardCollection.RewardCosmeticDataCollection.Count + 1)
            {
                Debug.LogError("check cosmeticData Count!!");
            }

            InitCostumeRemote();

            InitAccessoryRemote();

            InitSavedCostumeList();

            InitSavedAccessoryList();

            // Throws if the saved current name is not in the catalogue; an empty name selects the
            // default.
            GetCurrentCostumeData().IsSelected = true;
            GetCurrentAccessoryData().IsSelected = true;

            InitCurrents();

            IsInit = true;
        }

        private void InitCostumeRemote()
        {
            // The costs are parsed only so their count can be compared; nothing here keeps them.
            Dictionary<string, int> costCostume = CosmeticEncoder.GetRemoteCosmeticCost(
                GetRemoteCosmeticKey(CosmeticRemoteKeys.CostumeKey, _cosmeticResources.CostumeCollection));


            if (costCostume.Count < _cosmeticResources.CostumeCollection.Count)
            {
                // Maps each remote name to its catalogue entry, or to null when the catalogue has
                // no such name. The sequence is lazy and is re-enumerated by each Contains call
                // inside the Where below.
                IEnumerable<CostumeData> costumeValues = costCostume.Select(x =>
                    _cosmeticResources.CostumeCollection.FirstOrDefault(costume => costume.Name == x.Key));


                // Lists the catalogue items that no remote entry names, using each item's string
                // form.
                string notFoundResult = string.Join(", ",
                    _cosmeticResources.CostumeCollection.Where(g => !costumeValues.Contains(g)));

                Debug.LogError("notFoundMiniMapData : " + notFoundResult);
            }
        }


        private void InitAccessoryRemote()
        {
            Dictionary<string, int> costAccessory =
                CosmeticEncoder.GetRemoteCosmeticCost(
                    GetRemoteCosmeticKey(CosmeticRemoteKeys.AccessoryKey, _cosmeticResources.AccessoryCollection));


            // Same check as for costumes, run against the accessory list and the accessory remote
            // key.
            if (costAccessory.Count < _cosmeticResources.AccessoryCollection.Count)
            {
                IEnumerable<AccessoryData> costumeValues = costAccessory.Select(x =>
                    _cosmeticResources.AccessoryCollection.FirstOrDefault(accessory => accessory.Name == x.Key));


                string notFoundResult = string.Join(", ",
                    _cosmeticResources.AccessoryCollection.Where(g => !costumeValues.Contains(g)));

                Debug.LogError("notFoundMiniMapData : " + notFoundResult);
            }
        }

        /// <summary>
        /// The remote "name,flags,cost" list under the key; without a remote value, the
        /// catalogue's own entries.
        /// </summary>
        private string GetRemoteCosmeticKey(string key, IEnumerable<CosmeticData> catalogue)
        {
            // The default value is built from the catalogue itself. With no remote value, every
            // name is therefore found and the count checks pass.
            return PublisherExtension.GetRemoteString(key, string.Join('/',
                catalogue.Select(x => CosmeticEncoder.GetRemoteVariationKey(x.Name, x.CosmeticFlags, x.Cost))));
        }

        private void InitCurrents()
        {
            // The default reward sits at key 0, ahead of both types.
            _rewardDataDict[0] = _cosmeticResources.RewardCollection.DefaultCosmeticData;
            // Costumes and skins, in ascending CosmeticLevelForEndReward, take odd keys 1, 3, 5
            // and so on. For example, two costumes and two accessories give 0 default, 1 first
            // costume, 2 first accessory, 3 second costume and 4 second accessory.
            int costumeIndex = 1;
            foreach (CosmeticData cosmetic in _cosmeticResources.RewardCollection.RewardCosmeticDataCollection
                         .OrderBy(x => x.CosmeticLevelForEndReward))
            {
                switch (cosmetic.CosmeticType)
                {
                    case CosmeticType.Costume or CosmeticType.Skin:
                        _rewardDataDict[costumeIndex] = cosmetic;
                        costumeIndex += 2;

                        break;
                    case CosmeticType.Accessory:
                        break;
                    default:
                        // Any type other than the three handled stops Init with an exception.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Accessories fill the even keys 2, 4, 6 and so on, in the same level order.
            int accessoryIndex = 2;
            foreach (CosmeticData cosmetic in _cosmeticResources.RewardCollection.RewardCosmeticDataCollection
                         .OrderBy(x => x.CosmeticLevelForEndReward))
            {
                switch (cosmetic.CosmeticType)
                {
                    case CosmeticType.Costume or CosmeticType.Skin:
                        break;
                    case CosmeticType.Accessory:

                        _rewardDataDict[accessoryIndex] = cosmetic;
                        accessoryIndex += 2;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }


            // The first clone with CurrentCostume set, or null when none has it.
            CostumeData currentCostumeData = _costumeDataDict.Values.FirstOrDefault(x => x.CurrentCostume);


            AccessoryData currentAccessoryData = _accessoryDataDict.Values.FirstOrDefault(x => x.CurrentAccessory);

            // Fired during Init, so listeners already attached receive the starting costume and
            // accessory, which may be null.
            FireOnChangeCurrentCostume(currentCostumeData);


            FireOnChangeAccessoryCostume(currentAccessoryData);

            // The current reward is the one the player's level is progressing toward.
            CurrentEndRewardedCosmeticData = GetNextEndRewardedCosmeticData(out float percent);
            // GetNextEndRewardedCosmeticData returns the raw ratio, so it is clamped here before
            // being exposed.
            CurrentPercent = Mathf.Clamp(percent, 0, 1);
        }

        /// <summary>
        /// The catalogue is the default costume plus the configured costumes, each a runtime clone,
        /// and the default accessory plus the configured accessories. At least one costume must be
        /// flagged LastThemeLevel, otherwise First throws.
        /// </summary>
        private void InitDictionaries()
        {
            // The default costume goes in first so it takes part in the level sort and in the
            // LastThemeLevel search.
            List<CostumeData> costumeCollection = new List<CostumeData>();

            costumeCollection.Add(_cosmeticResources.CostumeContainer.DefaultCostumeData);
            costumeCollection.AddRange(_cosmeticResources.CostumeCollection);


            // The lowest level among costumes flagged LastThemeLevel. For example, levels 10, 20
            // and 30 with 20 and 30 flagged give 20.
            int activeLevelNumber =
                costumeCollection.OrderBy(x => x.LevelNumberDataForScenes.LevelNumber).First(x => x.LastThemeLevel)
                    .LevelNumberDataForScenes
                    .LevelNumber;


            // The first costume, in level order, at or above that level; in the example, the one
            // at level 20. Ties keep list order because OrderBy is stable.
            CostumeData defaultCostumeData = costumeCollection.OrderBy(x => x.LevelNumberDataForScenes.LevelNumber)
                .First(x => x.LevelNumberDataForScenes.LevelNumber >= activeLevelNumber);


            // Loaded by its type name from a Resources folder; its map is handed to each clone.
            SpecialPowerDescription specialPowerDescription =
                Resources.Load<SpecialPowerDescription>(nameof(SpecialPowerDescription));


            foreach (CostumeData cosmetic in costumeCollection.OrderBy(x => x.LevelNumberDataForScenes.LevelNumber))
            {
                if (cosmetic == null)
                {
                    continue;
                }

                Sprite defaultThemeSembol = null;

                // In the example, the level-10 costume keeps its own sprite, while those at 20 and
                // 30 show the sprite of the costume picked above.
                if (cosmetic.LevelNumberDataForScenes.LevelNumber < activeLevelNumber)
                {
                    defaultThemeSembol = cosmetic.CosmeticSprite;
                }
                else
                {
                    defaultThemeSembol = defaultCostumeData.CosmeticSprite;
                }


                // Only costumes strictly above the active level pass true, so the level-30 costume
                // does and the level-20 one does not.
                CostumeData item =
                    cosmetic.GetDefaultClone(cosmetic.LevelNumberDataForScenes.LevelNumber > activeLevelNumber,
                        defaultThemeSembol);


                item.InitSpecialDescription(specialPowerDescription.DescriptionDict);

                // Keyed by the clone's name, so a later costume with the same name replaces an
                // earlier one.
                _costumeDataDict[item.Name] = item;
            }

            // Accessories are stored as they are, with the default prepended; unlike costumes, no
            // GetDefaultClone step is applied.
            foreach (AccessoryData accessory in _cosmeticResources.AccessoryCollection.Prepend(
                         _cosmeticResources.AccessoryContainer.DefaultAccessoryData))
            {
                _accessoryDataDict[accessory.Name] = accessory;
            }
        }

        private void InitSavedCostumeList()
        {
            IReadOnlyList<CostumeData> costumeDatas = _costumeDataDict.Values.ToList();

            // Reads the stored lists through the save manager again instead of using the _saveData
            // loaded in Init.
            CosmeticSaveData saveData = _saveManager.Load<CosmeticSaveData>();

            IReadOnlyDictionary<string, CosmeticFlags> costumeDatasLocalKeys =
                CosmeticEncoder.GetCosmeticFlags(saveData.CostumeDatasKey);

            // Saved names that are no longer in the catalogue are skipped.
            foreach (string data in costumeDatasLocalKeys.Keys)
            {
                if (_costumeDataDict.TryGetValue(data, out CostumeData costume))
                {
                    costume.ChangeFlags(costumeDatasLocalKeys[costume.Name]);
                }
            }

            foreach (CostumeData costumeData in costumeDatas)
            {
                // The saved flags are applied first; an item still neither bought nor unlocked
                // then has its flags written to disk, so every item has an entry.
                if (CheckRefactorSavedValueCondition(costumeData.CosmeticFlags))
                {
                    SaveSpecificForCostume(costumeData.Name, costumeData.CosmeticFlags);
                }
            }
        }

        /// <summary>
        /// Same steps as the costume version, run against the accessory map and the stored
        /// accessory list.
        /// </summary>
        private void InitSavedAccessoryList()
        {
            IReadOnlyList<AccessoryData> accessoryCosmetics = _accessoryDataDict.Values.ToList();


            CosmeticSaveData saveData = _saveManager.Load<CosmeticSaveData>();


            IReadOnlyDictionary<string, CosmeticFlags> accessoryDataLocalKeys =
                CosmeticEncoder.GetCosmeticFlags(saveData.AccessoryDatasKey);

            foreach (string data in accessoryDataLocalKeys.Keys)
            {
                if (_accessoryDataDict.TryGetValue(data, out AccessoryData accessory))
                {
                    accessory.ChangeFlags(accessoryDataLocalKeys[accessory.Name]);
                }
            }

            foreach (AccessoryData accessoryData in accessoryCosmetics)
            {
                if (CheckRefactorSavedValueCondition(accessoryData.CosmeticFlags))
                {
                    SaveSpecificForAccessory(accessoryData.Name, accessoryData.CosmeticFlags);
                }
            }
        }


        /// <summary>
        /// True only when an item is neither bought nor unlocked.
        /// </summary>
        private bool CheckRefactorSavedValueCondition(CosmeticFlags flag)
        {
            return !flag.IsBought && !flag.IsUnlocked;
        }

        /// <summary>
        /// An empty saved name means the default. A name missing from the map throws
        /// KeyNotFoundException, unlike GetSpecificCostumeData.
        /// </summary>
        public CostumeData GetCurrentCostumeData()
        {
            if (string.IsNullOrEmpty(_saveData.CurrentCostumeName))
            {
                return _costumeDataDict[DefaultCosmeticNames.Costume];
            }

            return _costumeDataDict[_saveData.CurrentCostumeName];
        }

        /// <summary>
        /// Falls back to the default costume for an empty or unknown name, so it does not throw as
        /// long as the default is in the map.
        /// </summary>
        public CostumeData GetSpecificCostumeData(string currentName)
        {
            return _costumeDataDict.TryGetValue(
                string.IsNullOrEmpty(currentName) ? DefaultCosmeticNames.Costume : currentName,
                out CostumeData result)
                ? result
                : _costumeDataDict[DefaultCosmeticNames.Costume];
        }

        /// <summary>
        /// Returns a new list on each call, sorted by scene level number.
        /// </summary>
        public List<CostumeData> GetCostumeDataList()
        {
            return _costumeDataDict.Values.OrderBy((value) => value.LevelNumberDataForScenes.LevelNumber).ToList();
        }


        // reward

        public CosmeticData GetEndRewardCosmeticData()
        {
            return CurrentEndRewardedCosmeticData;
        }

        /// <summary>
        /// The percent it returns is unclamped; callers clamp it.
        /// </summary>
        public CosmeticData GetNextEndRewardedCosmeticData(out float percent)
        {
            // The next reward key is the sum of the highest costume and accessory unlock levels,
            // plus one.
            int nextItemLevel =
                _costumeDataDict.Values.OrderByDescending(x => x.UnlockedEndRewardLevel).FirstOrDefault().UnlockedEndRewardLevel +
                _accessoryDataDict.Values.OrderByDescending(x => x.UnlockedEndRewardLevel).FirstOrDefault()!
                    .UnlockedEndRewardLevel + 1;

            // Always one less than nextItemLevel: the last key already reached.
            int lastItemLevel =
                _costumeDataDict.Values.OrderByDescending(x => x.UnlockedEndRewardLevel).FirstOrDefault()!
                    .UnlockedEndRewardLevel +
                _accessoryDataDict.Values.OrderByDescending(x => x.UnlockedEndRewardLevel).FirstOrDefault()!
                    .UnlockedEndRewardLevel;


            CosmeticData defaultData = _rewardDataDict[0];


            // First step: progress runs from the default reward's level toward key 1. For example,
            // with the default at 0, key 1 at 10 and player level 5, the ratio is 0.5 and key 1 is
            // returned; at level 0 or below the ratio is 0 and the default is returned.
            if (nextItemLevel == 1)
            {
                percent = (float)(LevelManager.Instance.LevelNumber - defaultData.CosmeticLevelForEndReward) /
                          (_rewardDataDict[1].CosmeticLevelForEndReward - defaultData.CosmeticLevelForEndReward);


                float percentClamp = Mathf.Clamp(percent, 0, 1);

                if (percentClamp == 0)
                {
                    return defaultData;
                }

                if (percentClamp == 1)
                {
                    return _rewardDataDict[nextItemLevel];
                }


                return _rewardDataDict[nextItemLevel];
            }

            // Past the end of the track, progress is measured against the last reached key and the
            // key before it.
            if (nextItemLevel >= _rewardDataDict.Count)
            {
                // For example, five keys 0 to 4 and unlock levels summing to 4 make next 5.
                // Progress is then measured from key 3 to key 4, and key 4 is returned unless the
                // ratio is 0.
                percent = (float)
                    (LevelManager.Instance.LevelNumber -
                     _rewardDataDict[lastItemLevel - 1].CosmeticLevelForEndReward) /
                    (_rewardDataDict[lastItemLevel].CosmeticLevelForEndReward -
                     _rewardDataDict[lastItemLevel - 1].CosmeticLevelForEndReward);

                float percentClamp = Mathf.Clamp(percent, 0, 1);

                if (percentClamp == 0)
                {
                    return defaultData;
                }

                return _rewardDataDict[lastItemLevel];
            }


            // The value is (current - previous) / (target - previous). For example, target 30,
            // previous 20 and current level 28 give 0.8.
            percent = (float)(LevelManager.Instance.LevelNumber -
                              _rewardDataDict[nextItemLevel - 1].CosmeticLevelForEndReward) /
                      (_rewardDataDict[nextItemLevel].CosmeticLevelForEndReward -
                       _rewardDataDict[nextItemLevel - 1].CosmeticLevelForEndReward);


            float percentClampDefault = Mathf.Clamp(percent, 0, 1);

            // At or below the previous key's level, the default reward is returned instead of the
            // target.
            if (percentClampDefault == 0)
            {
                return defaultData;
            }

            if (percentClampDefault == 1)
            {
                return _rewardDataDict[nextItemLevel];
            }

            return _rewardDataDict[nextItemLevel];
        }

        /// <summary>
        /// Same rule as GetCurrentCostumeData: an empty name means the default, and an unknown
        /// saved name throws.
        /// </summary>
        public AccessoryData GetCurrentAccessoryData()
        {
            string name = DefaultCosmeticNames.Accessory;

            if (!string.IsNullOrEmpty(_saveData.CurrentAccessoryName))
            {
                name = _saveData.CurrentAccessoryName;
            }


            return _accessoryDataDict[name];
        }

        /// <summary>
        /// Falls back to the default accessory for an empty or unknown name.
        /// </summary>
        public AccessoryData GetSpesificAccessoryData(string currentName)
        {
            return _accessoryDataDict.TryGetValue(
                string.IsNullOrEmpty(currentName) ? DefaultCosmeticNames.Accessory : currentName, out AccessoryData result)
                ? result
                : _accessoryDataDict[DefaultCosmeticNames.Accessory];
        }

        public List<AccessoryData> GetAccessoryDataList()
        {
            return _accessoryDataDict.Values.OrderBy((value) => value.LevelNumberDataForScenes.LevelNumber).ToList();
        }

        /// <summary>
        /// The name must be empty or in the catalogue, because GetCurrentCostumeData looks it up
        /// with the indexer.
        /// </summary>
        public void ChangeCurrentCostume(string targetCosmeticName)
        {
            _saveData.CurrentCostumeName = targetCosmeticName;


            CostumeData currentCosmeticData = GetCurrentCostumeData();


            // Copies every tint of the chosen costume into the save, so the stored colours match
            // the stored name.
            _saveData.CurrentTintColor = currentCosmeticData.TintColor;

            _saveData.CurrentBodySpriteTintColor = currentCosmeticData.BodySpriteTintColor;
            _saveData.CurrentBodyRunSpriteTintColor = currentCosmeticData.BodyRunSpriteTintColor;

            _saveData.CurrentBodyIdleSpriteTintColor = currentCosmeticData.BodyIdleSpriteTintColor;
            _saveData.CurrentBodyJumpNoParticleSpriteTintColor =
                currentCosmeticData.BodyJumpNoParticleSpriteTintColor;
            _saveData.CurrentBodyJumpParticleSpriteTintColor = currentCosmeticData.BodyJumpParticleSpriteTintColor;
            _saveData.CurrentBodyFallSpriteTintColor = currentCosmeticData.BodyFallSpriteTintColor;
            _saveData.CurrentBodyWallSlideSpriteTintColor = currentCosmeticData.BodyWallSlideSpriteTintColor;
            _saveData.CurrentBodyDashSpriteTintColor = currentCosmeticData.BodyDashSpriteTintColor;
            _saveData.CurrentBodyDoubleJumpSpriteTintColor = currentCosmeticData.BodyDoubleJumpSpriteTintColor;

            _saveData.CurrentBodyDieSpriteTintColor = currentCosmeticData.BodyDieSpriteTintColor;


            _saveData.CurrentDustParticleTintColor = currentCosmeticData.DustParticleTintColor;
            _saveData.CurrentDustRunParticleTintColor = currentCosmeticData.DustRunParticleTintColor;
            _saveData.CurrentWallJumpParticleTintColor = currentCosmeticData.WallJumpParticleTintColor;
            _saveData.CurrentSlideParticleTintColor = currentCosmeticData.SlideParticleTintColor;
            _saveData.CurrentJumpParticleTintColor = currentCosmeticData.JumpParticleTintColor;
            _saveData.CurrentFallParticleTintColor = currentCosmeticData.FallParticleTintColor;
            _saveData.CurrentCollectParticleTintColor = currentCosmeticData.CollectParticleTintColor;
            _saveData.CurrentDieParticleTintColor = currentCosmeticData.DieParticleTintColor;
            _saveData.CurrentHeroinDieParticleTintColor = currentCosmeticData.HeroinDieParticleTintColor;
            _saveData.CurrentRespawnParticleTintColor = currentCosmeticData.RespawnParticleTintColor;
            _saveData.CurrentHeroinDieRespawnParticleTintColor = currentCosmeticData.HeroinDieRespawnParticleTintColor;
            _saveData.CurrentCompleteParticleTintColor = currentCosmeticData.CompleteParticleTintColor;
            _saveData.CurrentTrailParticleTintColor = currentCosmeticData.TrailParticleTintColor;
            _saveData.CurrentTrailDiePlayerTintColor = currentCosmeticData.TrailDiePlayerTintColor;


            // Saved before the event fires, so listeners see data that is already written.
            _saveManager.Save(_saveData);


            FireOnChangeCurrentCostume(currentCosmeticData);
        }

        /// <summary>
        /// Same flow as ChangeCurrentCostume, with a single tint colour.
        /// </summary>
        public void ChangeCurrentAccessory(string targetCosmeticName)
        {
            _saveData.CurrentAccessoryName = targetCosmeticName;

            AccessoryData currentAccessoryData = GetCurrentAccessoryData();


            _saveData.CurrentAccessoryTintColor = currentAccessoryData.AccessoryTintColor;


            _saveManager.Save(_saveData);


            FireOnChangeAccessoryCostume(currentAccessoryData);
        }

        /// <summary>
        /// Unknown names are ignored. Otherwise the stored list is decoded, this entry is added or
        /// replaced, the item's runtime flags are updated, and the whole list is encoded back.
        /// </summary>
        public void SaveSpecificForCostume(string cosmeticName, CosmeticFlags flag)
        {
            if (!_costumeDataDict.TryGetValue(cosmeticName, out CostumeData item))
            {
                return;
            }

            // The list comes from a fresh load, but the result goes into the cached _saveData, so
            // that object's other fields are saved from memory.
            CosmeticSaveData saveData = _saveManager.Load<CosmeticSaveData>();

            Dictionary<string, CosmeticFlags> costumeDatasLocalKeys =
                CosmeticEncoder.GetCosmeticFlags(saveData.CostumeDatasKey);

            costumeDatasLocalKeys[cosmeticName] = flag;

            Debug.LogWarning($"cosmeticName: {cosmeticName}, {flag}");

            item.ChangeFlags(flag);


            // Each name is re-encoded in saved form, and the entries are joined with '/'.
            _saveData.CostumeDatasKey = string.Join('/',
                costumeDatasLocalKeys.Keys.Select(
                    g =>
                        CosmeticEncoder.GetVariationKey(g,
                            costumeDatasLocalKeys[g])));


            _saveManager.Save(_saveData);
        }


        /// <summary>
        /// Accessory counterpart of SaveSpecificForCostume, without the log line.
        /// </summary>
        public void SaveSpecificForAccessory(string cosmeticName, CosmeticFlags flag)
        {
            if (!_accessoryDataDict.TryGetValue(cosmeticName, out AccessoryData item))
            {
                return;
            }

            CosmeticSaveData saveData = _saveManager.Load<CosmeticSaveData>();

            Dictionary<string, CosmeticFlags> accessoryDatasLocalKeys =
                CosmeticEncoder.GetCosmeticFlags(saveData.AccessoryDatasKey);

            accessoryDatasLocalKeys[cosmeticName] = flag;


            item.ChangeFlags(flag);


            _saveData.AccessoryDatasKey = string.Join('/',
                accessoryDatasLocalKeys.Keys.Select(
                    g =>
                        CosmeticEncoder.GetVariationKey(g, accessoryDatasLocalKeys[g])));


            _saveManager.Save(_saveData);
        }

        /// <summary>
        /// Walks the remote-or-default costume list and takes the text before each entry's last
        /// comma as the name. A bought runtime costume gets IsUnlocked set. A bought costume in the
        /// resource collection gets DefaultCosmetic flags with IsUnlocked set; First throws if that
        /// name is missing there.
        /// </summary>
        private void SaveAll()
        {
            string[] entries = GetRemoteCosmeticKey(CosmeticRemoteKeys.CostumeKey, _cosmeticResources.CostumeCollection)
                .Split('/');

            int length = entries.Length;
            for (int index = 0; index < length; index++)
            {
                string[] pairs = entries[index].Split(',');
                string name = string.Join(',', pairs.Take(pairs.Length - 1));


                if (_costumeDataDict.TryGetValue(name, out CostumeData item) && item.CosmeticFlags.IsBought)
                {
                    item.ChangeFlags(item.CosmeticFlags with { IsUnlocked = true });
                }

                if (_cosmeticResources.CostumeCollection.First(x => x.Name == name).CosmeticFlags.IsBought)
                {
                    _cosmeticResources.CostumeCollection.First(x => x.Name == name)
                        .ChangeFlags(CosmeticFlags.DefaultCosmetic with { IsUnlocked = true });
                }
            }
        }


        /// <summary>
        /// Raises the C# event first, then emits through EventManager under the event type's name.
        /// The data can be null when Init finds no current item.
        /// </summary>
        private void FireOnChangeCurrentCostume(CostumeData data)
        {
            OnChangeCurrentCostume?.Invoke(data);
            EventManager.Emit(InGameEventType.OnCostumeChange.ToString(), data);
        }

        /// <summary>
        /// Same double notification for accessories.
        /// </summary>
        private void FireOnChangeAccessoryCostume(AccessoryData data)
        {
            OnChangeAccessoryCostume?.Invoke(data);
            EventManager.Emit(InGameEventType.OnChangeAccessoryCostume.ToString(), data);
        }


        /// <summary>
        /// The worn accessory's animator plays the state the costume is in.
        /// </summary>
        public void AdjustAnimationsByCostumeData(CostumeData costumeData, CostumeBase.CostumeStates state, AccessoryBase accessory)
        {
            accessory.AccAnimator.Play(state.ToString());
        }

        /// <summary>
        /// Uses the highest-level costume flagged LastThemeLevel, whereas InitDictionaries uses the
        /// lowest. With flagged levels 20 and 30, the player must pass level 30.
        /// </summary>
        public bool CheckOverMaxLevel()
        {
            int lastThemeLevel =
                _costumeDataDict.Values.OrderByDescending(
                        x => x.LevelNumberDataForScenes.LevelNumber)
                    .FirstOrDefault(x => x.LastThemeLevel)!.LevelNumberDataForScenes.LevelNumber;

            return LevelManager.Instance.LevelNumber > lastThemeLevel;
        }

        /// <summary>
        /// Picks, in scene level order, the last costume whose unlock level is below the target's;
        /// Last throws if there is none. If that costume has unlock level 0, it is unlocked and the
        /// save pass runs. The target is then unlocked without a save pass.
        /// </summary>
        public void PurchaseCostume(CosmeticData currentCosmetic)
        {
            CosmeticData previousCosmeticData =
                _costumeDataDict.Values.OrderBy(x => x.LevelNumberDataForScenes.LevelNumber).Where(x =>
                    x.UnlockedEndRewardLevel < currentCosmetic.UnlockedEndRewardLevel).Last();

            if (previousCosmeticData.UnlockedEndRewardLevel == 0)
            {
                UnlockCostume(previousCosmeticData);
            }

            UnlockCostume(currentCosmetic, false);
        }

        /// <summary>
        /// Same rule for accessories.
        /// </summary>
        public void PurchaseAccessory(CosmeticData currentCosmetic)
        {
            CosmeticData previousCosmeticData =
                _accessoryDataDict.Values.OrderBy(x => x.LevelNumberDataForScenes.LevelNumber).Where(x =>
                    x.UnlockedEndRewardLevel < currentCosmetic.UnlockedEndRewardLevel).Last();

            if (previousCosmeticData.UnlockedEndRewardLevel == 0)
            {
                UnlockAccessory(previousCosmeticData);
            }

            UnlockAccessory(currentCosmetic, false);
        }

        /// <summary>
        /// Names not in the map are ignored. The flags are replaced by a copy with IsUnlocked set,
        /// and saveLast decides whether every item's unlock data is then written.
        /// </summary>
        public void UnlockCostume(CosmeticData cosmeticData, bool saveLast = true)
        {
            if (!_costumeDataDict.TryGetValue(cosmeticData.Name, out CostumeData item))
            {
                return;
            }

            item.ChangeFlags(item.CosmeticFlags with { IsUnlocked = true });
            if (saveLast)
            {
                SaveLastUnlockLevel();
            }
        }

        public void UnlockAccessory(CosmeticData cosmeticData, bool saveLast = true)
        {
            if (!_accessoryDataDict.TryGetValue(cosmeticData.Name, out AccessoryData item))
            {
                return;
            }

            item.ChangeFlags(item.CosmeticFlags with { IsUnlocked = true });
            if (saveLast)
            {
                SaveLastUnlockLevel();
            }
        }

        /// <summary>
        /// Each non-default costume and accessory stores its own unlock data; the two defaults are
        /// skipped.
        /// </summary>
        private void SaveLastUnlockLevel()
        {
            _costumeDataDict.Values.Where(x => x.Name != DefaultCosmeticNames.Costume).ToList()
                .ForEach(x => x.SaveUnLockDatas());
            _accessoryDataDict.Values.Where(x => x.Name != DefaultCosmeticNames.Accessory).ToList()
                .ForEach(x => x.SaveUnLockDatas());
        }
    }
}
