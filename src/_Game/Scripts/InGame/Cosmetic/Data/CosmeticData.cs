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
    }
}
