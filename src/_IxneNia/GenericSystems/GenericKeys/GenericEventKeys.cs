/*
 * String keys naming events for special offers, mini offers, upgrades, the store, tournaments,
 * spin and revive. Each value equals its field name. Because these are static fields rather than
 * const, they can be reassigned at run time and cannot serve as switch case labels.
 */
using UnityEngine;

namespace _IxneNia.GenericSystems.GenericKeys
{
    public static class GenericEventKeys
    {
        /// <summary>
        /// The four special offer claim routes are rewarded, unlock, direct and money.
        /// </summary>
        public static string OnSpecialOfferRewardedClaimed = "OnSpecialOfferRewardedClaimed";
        public static string OnSpecialOfferUnlockClaimed = "OnSpecialOfferUnlockClaimed";
        public static string OnSpecialOfferDirectClaimed = "OnSpecialOfferDirectClaimed";
        public static string OnSpecialOfferClaimedWithMoney = "OnSpecialOfferClaimedWithMoney";
        public static string OnUpgradePurchasedWithMoney = "OnUpgradePurchasedWithMoney";
        public static string OnUpgradePurchasedWithRewarded = "OnUpgradePurchasedWithRewarded";
        public static string Spin = "Spin";
        public static string Revive = "Revive";
        public static string OnUpgradeUnlockRewarded = "OnUpgradeUnlockRewarded";
        /// <summary>
        /// Mini offers repeat the same four claim routes under shorter names.
        /// </summary>
        public static string MiniOfferRewardedClaimed = "MiniOfferRewardedClaimed";
        public static string MiniOfferRewardedUnlockClaimed = "MiniOfferRewardedUnlockClaimed";
        public static string MiniOfferDirectClaimed = "MiniOfferDirectClaimed";
        public static string MiniOfferClaimedWithMoney = "MiniOfferClaimedWithMoney";
        /// <summary>
        /// Together with the two upgrade keys above, this gives upgrades three purchase routes:
        /// money, rewarded and direct.
        /// </summary>
        public static string OnUpgradePurchasedDirect = "OnUpgradePurchasedDirect";
        public static string OnDeathZPos = "OnDeathZPos";
        public static string RwStorePurchase = "RwStorePurchase";

        /// <summary>
        /// Store screen events: opening, closing and choosing an item.
        /// </summary>
        public static string StoreOpen = "StoreOpen";
        public static string StoreClose = "StoreClose";
        public static string SelectStoreItem = "SelectStoreItem";

        /// <summary>
        /// Tournament lifecycle from start to end, with the outcome keys win, fail and exit.
        /// </summary>
        public static string TournamentStarted = "TournamentStarted";
        public static string TournamentEnded = "TournamentEnded";
        public static string TournamentWin = "TournamentWin";
        public static string TournamentFail = "TournamentFail";
        public static string TournamentExit = "TournamentExit";
        public static string TournamentExtras = "TournamentExtras";

        /// <summary>
        /// The two ways to open a tournament.
        /// </summary>
        public static string TournamentOpenRewarded = "TournamentOpenRewarded";
        public static string TournamentOpenMoney = "TournamentOpenMoney";
    }
}
