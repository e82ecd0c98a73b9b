/*
 * Holds the designer-assigned upgrade assets and does all its work on runtime copies of them.
 * Initialize runs SetRemoteData, which reads two remote strings of name/price overrides, clones
 * every asset with those overrides applied, and then raises OnActivateUpgrades. LoadAllUpgrades
 * then copies saved levels and active flags onto the clones and raises OnLoadUpgrades. Purchases
 * are saved through the save manager in one of two ways: LevelUpAndSave saves a single upgrade
 * right away, while AddToTransactor queues upgrades that Transact later activates and saves
 * together. Every lookup reads the clone list, which stays null until SetRemoteData has run.
 */
using System.Collections.Generic;
using System.Linq;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Extensions;
using _IxneNia.Scripts.Interfaces;
using IxneNia.Scripts;
using UnityEngine;
using static System.String;

namespace _IxneNia.GenericSystems.UpgradeSystem
{
    public class UpgradeManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Source assets; they are only read and copied here, so levels gained in play live on the
        /// clones and never on these.
        /// </summary>
        [SerializeField] private List<UpgradeBase> allUpgradesList;
        [SerializeField] private float bossUpgradeCostIncreasePercentage;

        /// <summary>
        /// Null until CloneData runs, so the lookups, LoadAllUpgrades and the reset methods throw
        /// if called before Initialize.
        /// </summary>
        private List<UpgradeBase> _allUpgradesListClones;

        /// <summary>
        /// Raised at the end of LoadAllUpgrades, even when the save list is null or empty.
        /// </summary>
        public event System.EventHandler OnLoadUpgrades;
        /// <summary>
        /// Raised at the end of SetRemoteData, once the clones exist.
        /// </summary>
        public event System.EventHandler OnActivateUpgrades;
        
        public List<UpgradeBase> AllUpgradesList => allUpgradesList;
        public List<UpgradeBase> AllUpgradesListClones => _allUpgradesListClones;
        /// <summary>
        /// The manager is the transactor: cards hand it the upgrades they paid for or unlocked,
        /// and Transact activates them.
        /// </summary>
        public UpgradeManager Transactor => this;
        /// <summary>
        /// Upgrades waiting for Transact; AddToTransactor keeps each upgrade in it at most once.
        /// </summary>
        private readonly List<UpgradeBase> _transactables = new List<UpgradeBase>();
        /// <summary>
        /// Set in Awake; if several managers wake, the last one wins.
        /// </summary>
        public static UpgradeManager Instance { get; private set; }
        public float BossUpgradeCostIncreasePercentage => bossUpgradeCostIncreasePercentage;
        private GameManager GameManager => GameManager.Instance;
        /// <summary>
        /// Stays null when the remote string is empty, which CloneData checks before each lookup.
        /// </summary>
        public Dictionary<string, int> UpgradeOverrideStartPriceData { get; private set; }
        public Dictionary<string, int> UpgradeOverrideCostPerLevelPriceData { get; private set; }

        /// <summary>
        /// Remote format is pairs separated by '/', each pair being asset name and integer
        /// separated by ',': "A,150/B,200" gives A→150 and B→200.
        /// </summary>
        private const char ItemSeparator = '/';
        private const char VariableSeparator = ',';

        public void SetRemoteData()
        {
            string overrideStartPriceData =
                PublisherExtension.GetRemoteString("UpgradeOverrideStartPriceData", string.Empty);
            if (!IsNullOrEmpty(overrideStartPriceData))
            {
                UpgradeOverrideStartPriceData = new Dictionary<string, int>();

                var items = overrideStartPriceData.Split(ItemSeparator);

                foreach (var item in items)
                {
                    string[] values = item.Split(VariableSeparator);
                    // A repeated name makes Add throw, and an item with no comma or a non-integer
                    // value makes the indexing or int.Parse throw, ending SetRemoteData before
                    // cloning.
                    UpgradeOverrideStartPriceData.Add(values[0], int.Parse(values[1]));
                }
            }

            string overrideCostPerLevelPriceData =
                PublisherExtension.GetRemoteString("UpgradeOverrideCostPerLevelPriceData", string.Empty);
            if (!IsNullOrEmpty(overrideCostPerLevelPriceData))
            {
                UpgradeOverrideCostPerLevelPriceData = new Dictionary<string, int>();

                var items = overrideCostPerLevelPriceData.Split(ItemSeparator);

                foreach (var item in items)
                {
                    string[] values = item.Split(VariableSeparator);
                    UpgradeOverrideCostPerLevelPriceData.Add(values[0], int.Parse(values[1]));
                }
            }

            // Runs after both dictionaries are built so the clones receive the overrides; each
            // call replaces the clone list, so levels held by earlier clones are dropped.
            CloneData();
            
            FireOnActivateUpgrades();
        }

        private void Awake()
        {
            Instance = this;
        }

        public void Initialize()
        {
            SetRemoteData();
        }

        private void CloneData()
        {
            // A fresh list is built on every call.
            _allUpgradesListClones = new List<UpgradeBase>();

            foreach (var upgrade in allUpgradesList)
            {
                // Instantiate copies the ScriptableObject, and Unity appends "(Clone)" to the
                // name. That is why later lookups match names with Contains rather than equality,
                // and the remote overrides are looked up by the asset's own name.
                var clone = Instantiate(upgrade);

                if (UpgradeOverrideStartPriceData != null &&
                    UpgradeOverrideStartPriceData.ContainsKey(upgrade.name))
                    clone.ChangeStartCost(UpgradeOverrideStartPriceData[upgrade.name]);

                if (UpgradeOverrideCostPerLevelPriceData != null &&
                    UpgradeOverrideCostPerLevelPriceData.ContainsKey(upgrade.name))
                    clone.ChangeCostPerLevel(UpgradeOverrideCostPerLevelPriceData[upgrade.name]);

                // Runs after both cost overrides, so it sees the overridden costs.
                clone.OnUpgradeInit();

                _allUpgradesListClones.Add(clone);
            }
        }

        public void LoadAllUpgrades(List<UpgradeSaveData> allUpgradesFromSave)
        {
            if (allUpgradesFromSave != null && allUpgradesFromSave.Count > 0)
            {
                // Null entries in the save list are skipped.
                foreach (var loadedUpgrade in allUpgradesFromSave.Where(u => u != null))
                {
                    // Substring match: the first clone whose name contains the saved key is taken,
                    // so a short key can match an unrelated upgrade listed earlier.
                    UpgradeBase localUpgrade =
                        _allUpgradesListClones.Find(upgrade => upgrade.name.Contains(loadedUpgrade.upgradeKeyName));

                    // Unknown keys and level-0 entries are skipped, so those clones keep their
                    // freshly initialised state.
                    if (localUpgrade != null && loadedUpgrade.upgradeLevel > 0)
                    {
                        // The level is set before ApplyUpgradeFromSave so that the apply step sees
                        // the restored level.
                        localUpgrade.SetUpgradeLevel(loadedUpgrade.upgradeLevel);
                        localUpgrade.SetActiveStatus(loadedUpgrade.isActive);
                        localUpgrade.ApplyUpgradeFromSave();
                    }
                }
            }

            FireOnLoadUpgrades();
        }

        public UpgradeSaveData GetUpgradeSaveData(UpgradeBase targetUpgrade)
        {
            // Unlike the other lookups, this uses exact equality, so only a name carrying the same
            // "(Clone)" suffix matches; otherwise the result is null.
            return _allUpgradesListClones.Find(u => u.name == targetUpgrade.name)?.GetSave();
        }

        public UpgradeBase GetUpgradeClone(string key)
        {
            // Returns the first substring match, or null when no clone's name contains the key.
            return _allUpgradesListClones.Find(u => u.name.Contains(key));
        }

        /// <summary>
        /// Builds a new list on each call, so callers may change it freely.
        /// </summary>
        public List<UpgradeBase> GetInActiveUpgrades() => _allUpgradesListClones.Where(u => !u.IsActive).ToList();

        /// <summary>
        /// Buys the next level of the upgrade whose name contains key and saves it.
        /// </summary>
        public void LevelUpAndSave(string key)
        {
            // A key with no match gives null, and the next line then throws.
            var upgrade = GetUpgradeClone(key);
            upgrade.OnUpgraded();
            upgrade.SetActiveStatus(true);
            // Saved last, so the saved data includes both OnUpgraded's changes and the active
            // flag.
            SaveUpgrade(upgrade);
        }

        public void AddToTransactor(UpgradeBase upgrade)
        {
            if (!_transactables.Contains(upgrade)) _transactables.Add(upgrade);
        }

        public void RemoveFromTransactor(UpgradeBase upgrade) => _transactables.Remove(upgrade);

        /// <summary>
        /// Each upgrade is saved as it is activated, so the save manager writes once per queued
        /// upgrade.
        /// </summary>
        public void Transact()
        {
            foreach (var upgrade in _transactables)
            {
                upgrade.SetActiveStatus(true);
                SaveUpgrade(upgrade);
            }
            // Cleared after the loop, since removing items inside the foreach would throw.
            _transactables.Clear();
        }

        private void SaveUpgrade(UpgradeBase upgrade)
        {
            var saveData = GameManager.SaveManager.ActiveData;
            // Creates the list when the save holds none, before SetUpgrade writes into it.
            saveData.allUpgradeSaveDataList ??= new List<UpgradeSaveData>();
            saveData.SetUpgrade(upgrade.GetSave());
            GameManager.SaveManager.Save();
        }

        public void ResetUpgrades()
        {
            // Only resettable upgrades are reset; the others keep their levels.
            _allUpgradesListClones.Where(u => u.IsResettable).ToList().ForEach(u => u.ResetUpgrade());
            
            // The shared start values go back to zero before the re-apply below, so they end up
            // holding only what the remaining levelled upgrades write.
            UpgradeValues.ChangeCurrentIncomeValue(0);
            UpgradeValues.ChangeCurrentLevelValue(0);
            
            // Every clone still above level 0, including the non-resettable ones, re-applies its
            // effect onto the zeroed values.
            _allUpgradesListClones.Where(u => u.CurrentUpgradeLevel > 0).ToList().ForEach(u => u.ApplyUpgradeFromSave());
        }

        public void ResetUpgrade(string key)
        {
            // Substring match as in GetUpgradeClone; a key with no match gives null, and the next
            // line throws.
            var upgrade = _allUpgradesListClones.Find(u => u.name.Contains(key));
            
            upgrade.ResetUpgrade();
            
            // Re-applies the effect for the level left after the reset.
            upgrade.ApplyUpgradeFromSave();
        }

        public void FireOnLoadUpgrades()
        {
            // When no listener is attached, nothing happens.
            OnLoadUpgrades?.Invoke(this, System.EventArgs.Empty);
        }
        public void FireOnActivateUpgrades()
        {
            OnActivateUpgrades?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
