/*
 * An asset that gathers game-wide resources in one place: manager lists forwarded from a
 * ManagerDataContainer, cosmetic resources, both currency icons and IO level data.
 * GetCurrentIOLevelData hands this container to the catalog, which chooses the level data.
 * GetLevelNumberForScenes reads the saved level number from PlayerPrefs, falling back to the
 * PrefConstants default. It stores that number in levelNumberDataForScenes before returning it.
 */
using System.Collections.Generic;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.Tournament;
using IOGame;
using UnityEngine;
using UnityEngine.UI;

namespace _Game.Scripts.Data
{
    [CreateAssetMenu(menuName = "Scriptable Objects/Game/Resource Container", fileName = "ResourceContainer")]
    public class ResourceContainer : ScriptableObject
    {
        [SerializeField] private ManagerDataContainer managerContainer;
        [SerializeField] private CosmeticResources cosmeticResources;
        [SerializeField] private IOLevelCatalog ioLevelCatalog;
        [SerializeField] private LevelNumberDataForScenes levelNumberDataForScenes;
        [SerializeField] private Sprite currencyIcon;
        [SerializeField] private Sprite premiumCurrencyIcon;

        /// <summary>
        /// The store's price icon, set to the currency of the item on show.
        /// </summary>
        public Image currencyImage;

        public CosmeticResources CosmeticResource => cosmeticResources;
        /// <summary>
        /// Both manager getters pass straight through to managerContainer, returning its lists
        /// without copying.
        /// </summary>
        public List<GameObject> GetStartManagers() => managerContainer.GetStartManagers();
        public List<GameObject> GetAwakeManagers() => managerContainer.GetAwakeManagers();
        public Sprite GetCurrencyIcon() => currencyIcon;
        public Sprite GetPremiumCurrencyIcon() => premiumCurrencyIcon;

        public IOLevelData GetCurrentIOLevelData()
        {
           
            // The catalog receives the whole container, not just a level number.
            return ioLevelCatalog.GetSpecificIoLevelData(this);

        }
        public int GetLevelNumberForScenes()
        {
            // Each call overwrites LevelNumber with the saved value, so any value set elsewhere
            // since the last call is replaced.
            levelNumberDataForScenes.LevelNumber = PlayerPrefs.GetInt(PrefConstants.IO_Level_Number, PrefConstants.IO_Level_Number_Default);
            return levelNumberDataForScenes.LevelNumber;
        }
    }
}
