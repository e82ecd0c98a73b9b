/*
 * Holds the string names used to look settings up remotely; each field's value is a lookup key,
 * not the setting itself. Most keys equal their field name, but StoreReviewShowLevelNumber uses
 * "ReviewLevel" and its second variant uses "ReviewLevel2". Code must therefore read the field and
 * not rely on the field name as the key. The fields are static and writable, so an assignment
 * anywhere changes the key for every later lookup.
 */
namespace _Game.Keys
{
    public static class RemoteKeys
    {
        public static string ExampleKey = "ExampleKey";
        public static string StoreReviewShowLevelNumber = "ReviewLevel";
        /// <summary>
        /// This key has no counterpart in DefaultValueKeys.
        /// </summary>
        public static string StoreReviewShowLevelNumber2 = "ReviewLevel2";
        public static string EnableComManager = "EnableComManager";
        public static string OverrideUpgradePriceDataKey = "OverrideUpgradePriceDataKey";
        public static string EnableAutoRandomMultiplier = "EnableAutoRandomMultiplier";
        public static string UseAutoMinMax = "UseAutoMinMax";
        /// <summary>
        /// Min, max level and max appear to form the multiplier's configuration as three separate
        /// keys.
        /// </summary>
        public static string AutoRandomMultiplierMin = "AutoRandomMultiplierMin";
        public static string AutoRandomMultiplierMaxLevel = "AutoRandomMultiplierMaxLevel";
        public static string AutoRandomMultiplierMax = "AutoRandomMultiplierMax";
        public static string OverrideLevelSkybox = "OverrideLevelSkybox";
        public static string OverrideLevelRoad = "OverrideLevelRoad";
        public static string EnableDoubleEnemyCollect = "EnableDoubleEnemyCollect";
        public static string EnableDoubleDamageNumber = "EnableDoubleDamageNumber";
        /// <summary>
        /// ForwardSpeed and BonusSpeed have no local default in DefaultValueKeys.
        /// </summary>
        public static string ForwardSpeed = "ForwardSpeed";
        public static string BonusSpeed = "BonusSpeed";
        public static string EnableTournament = "EnableTournament";
        public static string EnableTournamentIsFree = "EnableTournamentIsFree";
        public static string IOMaxMoveSpeed = "IOMaxMoveSpeed";
        public static string IOMinMoveSpeed = "IOMinMoveSpeed";
        public static string IOPlayerMaxMoveSpeed = "IOPlayerMaxMoveSpeed";
        public static string IOPlayerMinMoveSpeed = "IOPlayerMinMoveSpeed";
        public static string EnableAutoTournamentPopUp = "EnableAutoTournamentPopUp";
        public static string TournamentAutoPopLevelList = "TournamentAutoPopLevelList";
        /// <summary>
        /// This key also has no matching default in DefaultValueKeys.
        /// </summary>
        public static string IOUnlockAllCostumesForEnemies = "IOUnlockAllCostumesForEnemies";
        public static string EnableIO = "EnableIO";
        public static string TournamentOpenLevel = "TournamentOpenLevel";
    }
}
