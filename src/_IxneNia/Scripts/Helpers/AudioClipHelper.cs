/*
 * Central string constants naming sound effect clips, so callers refer to one const instead of
 * repeating the literal.
 */
namespace _IxneNia.Scripts.Helpers
{
    public static class AudioClipHelper
    {
        public const string SfxCollectPositive = "SFX_PositiveCollect";
        public const string SfxCollectNegative = "SFX_NegativeCollect";
        public const string SfxCrashedObstacle = "SFX_CrashedObstacle";
        public const string SfxFall = "SFX_Fall";
        public const string SfxLevelUp = "SFX_Upgrade";
        /// <summary>
        /// Holds the same string as SfxCollectPositive, so the operate and collect sounds resolve
        /// to one clip; changing either literal separates them.
        /// </summary>
        public const string SfxOperatePositive = "SFX_PositiveCollect";
        /// <summary>
        /// Holds the same string as SfxCollectNegative, so these two names also share one clip.
        /// </summary>
        public const string SfxOperateNegative = "SFX_NegativeCollect";
        public const string SfxBonusPinOpen = "SFX_OpenPin";
        public const string SfxPlayerDeathWallHit = "SFX_PlayerDeathWallHit";
        public const string SfxPlayerDeathGroundHit = "SFX_PlayerDeathGroundHit";
        public const string SfxWin = "SFX_Win";
        public const string SfxLose = "SFX_Lose";
        public const string SfxCollectCube = "SFX_CollectCube";
        public const string SfxCollectCubeNegative = "SFX_CollectCubeNegative";
        public const string SfxDoorInteraction = "SFX_DoorInteraction";
        /// <summary>
        /// The store clip names drop the SFX_ prefix, so the constant names do not mirror their
        /// literals.
        /// </summary>
        public const string SfxStoreButtonClick = "Store_Click";
        public const string SfxStorePurchase = "Store_New_Cosmetic_Open";
        public const string SfxStoreSelect = "Store_Select";
        public const string SfxChangeCostume = "SFX_Change_Costume";
        public const string SfxSelectCostume = "SFX_Select_Costume";
        public const string SfxStartPurchase = "SFX_Start_Purchase";
        public const string SfxTournamentPopUpOpen = "SFX_Tournament_Pop_Up_Open";
    }
}
