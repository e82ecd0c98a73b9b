using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.StoreSystem;
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    public class CosmeticData : ScriptableObject
    {
        [Tooltip("Uniq datalardan almak lazım.")]
        [SerializeField] protected string cosmeticName;
        [SerializeField] protected GameObject cosmeticBlueprint;

        [SerializeField] protected string storeName;
        [SerializeField] protected GameObject shopBlueprint;
        [SerializeField] protected GameObject siluetShopBlueprint;
        [SerializeField] protected Sprite cosmeticSprite;
        [SerializeField] protected Sprite siluetSprite;
        [SerializeField] protected Sprite outlineSprite;
        [SerializeField] protected int cost;
        [SerializeField] protected CosmeticFlags flags;
        
        [SerializeField] protected bool endGameReward;
        [SerializeField] protected int endGameRewardOrder;
        [SerializeField] protected LevelNumberDataForScenes levelNumberDataForScenes;
        [SerializeField] protected EStoreType storeType;


        /// <summary>
        /// The ID is the asset's object name, not cosmeticName. Renaming the asset changes the ID.
        /// </summary>
        public string CosmeticID => name;
        public GameObject CosmeticBlueprint => cosmeticBlueprint;
        public Sprite CosmeticSprite => cosmeticSprite;
        public bool EndGameReward => endGameReward;
        public int EndGameRewardOrder => endGameRewardOrder;
        public GameObject ShopBlueprint => shopBlueprint;
        public GameObject SiluetShopBlueprint => siluetShopBlueprint;
        public Sprite SiluetSprite => siluetSprite;
        public string StoreName => storeName;

        public Sprite OutlineSprite => outlineSprite;

        /// <summary>
        /// The setter writes to the shared asset, so every holder of this asset sees the new flags.
        /// </summary>
        public CosmeticFlags Flags { get => flags; set => flags = value; }

        /// <summary>
        /// Like Flags, this changes the cost on the shared asset for all its users.
        /// </summary>
        public int Cost { get => cost; set => cost = value; }

        public string Name => CosmeticID;
        public LevelNumberDataForScenes LevelNumberDataForScenes => levelNumberDataForScenes;
        public CosmeticType CosmeticType => this is AccessoryData ? CosmeticType.Accessory : CosmeticType.Costume;
        public EStoreType StoreType => storeType;
        public int InstanceID => GetInstanceID();

        /// <summary>
        /// The level the item belongs to: its place on the end-of-level reward track and the level
        /// the store shows it unlocking at.
        /// </summary>
        public int CosmeticLevelForEndReward => levelNumberDataForScenes.LevelNumber;
        public int PlayerLevel => levelNumberDataForScenes.LevelNumber;

        /// <summary>
        /// The item's order among the rewards of its kind once it is unlocked, else 0. The highest
        /// costume and accessory orders together give the reward step reached.
        /// </summary>
        public int UnlockedEndRewardLevel => IsUnlocked ? endGameRewardOrder : 0;

        public CosmeticFlags CosmeticFlags => flags;
        public bool IsUnlocked { get => flags.unlocked; set => flags.unlocked = value; }
        public bool CanBePurchased => flags.allowed;
        public bool IsSelected { get; set; }

        /// <summary>
        /// The price as the store shows it: the text the store last gave it, else "UNLOCKED!" for
        /// an unlocked item and the cost for a locked one.
        /// </summary>
        public string CostString { get => costString ?? (IsUnlocked ? "UNLOCKED!" : cost.ToString()); set => costString = value; }
        private string costString;

        public string SelectTitleText => storeName;
        public virtual string SelectDescriptionText => string.Empty;

        public void ChangeFlags(CosmeticFlags cosmeticFlags) => flags = cosmeticFlags;

        /// <summary>
        /// Writes this item's flags to the cosmetic save; the manager keeps only names of its own
        /// kind.
        /// </summary>
        public void SaveUnLockDatas()
        {
            CosmeticManager.Instance.SaveSpecificForCostume(Name, flags);
            CosmeticManager.Instance.SaveSpecificForAccessory(Name, flags);
        }
    }
}
