/*
 * Store analytics are sent as marker events. Store open and close go out under fixed keys with no
 * parameters. Every other call joins its arguments with spaces into a single "details" parameter,
 * so enums appear by member name and bools as True or False.
 */
using System.Runtime.CompilerServices;
using _IxneNia.GenericSystems.GenericKeys;
using IxneNia.Mono;
using IxneNia.Scripts;

namespace _Game.Scripts.InGame.StoreSystem
{
    public enum EOtherInformationsAboutRewardedAds { DirectlyBySkin }
    public enum EOtherInformationsAboutStorePurchase { AccessorySkin, CostumeSkin }
    public enum EOtherInformationsAboutStorePurchaseFailure { DoesStorePurchaseAllowedFalse }
    public enum EGivenRewardTypes { Skins }
    public enum EGivenRewardOthers { BySkinSelection }

    /// <summary>
    /// The store's analytics: each call sends one marker event, named after the call, with its
    /// details.
    /// </summary>
    public static class AnalyticsManager
    {
        public static void LogMainShopOpen() => PublisherEvents.MarkerEvent(GenericEventKeys.StoreOpen);

        public static void LogMainShopClose() => PublisherEvents.MarkerEvent(GenericEventKeys.StoreClose);

        /// <summary>
        /// For example, LogShopVideo(true, DirectlyBySkin, "Hat") sends the event "LogShopVideo"
        /// with details "True DirectlyBySkin Hat". A null item leaves an empty slot after the last
        /// space.
        /// </summary>
        public static void LogShopVideo(bool completed, EOtherInformationsAboutRewardedAds info, string item) =>
            Log($"{completed} {info} {item}");

        public static void LogShopCurrentStorePurchase(bool success, EOtherInformationsAboutStorePurchase info, string item) =>
            Log($"{success} {info} {item}");

        /// <summary>
        /// The failure reason comes last in the details, after success, info and item.
        /// </summary>
        public static void LogShopCurrentStorePurchaseFailure(bool success, EOtherInformationsAboutStorePurchase info,
            string item, EOtherInformationsAboutStorePurchaseFailure reason) => Log($"{success} {info} {item} {reason}");

        /// <summary>
        /// The details read in this order: amount, reward type, source, item, byVideo.
        /// </summary>
        public static void LogGivenRewards(int amount, EGivenRewardTypes type, EGivenRewardOthers source, string item,
            bool byVideo) => Log($"{amount} {type} {source} {item} {byVideo}");

        /// <summary>
        /// Callers leave key unset, and the language fills it with the calling method's name, which
        /// becomes the event name. Passing a key explicitly overrides that name.
        /// </summary>
        private static void Log(string details, [CallerMemberName] string key = null)
        {
            var param = new MarkerParams();
            param.AddParameter("details", details);
            PublisherEvents.MarkerEvent(key, param);
        }
    }
}
