/*
 * Holds local fallback setting values, many named to match a key string in RemoteKeys. They are
 * writable static fields, so any code can change them at runtime.
 */
namespace _Game.Keys
{
    public static class DefaultValueKeys
    {
        public static bool IsDevelopment = false;
        public static int StoreReviewShowLevelNumber = 3;
        public static bool EnableInterAdOnNextLevelButtonClicked = false;
        public static bool EnableInterAdOnLevelCompleted = false;
        public static int InterAdStartLevelNumber = 5;
        public static bool EnableComManager = true;
        public static bool EnableTournament = false;
        public static bool EnableTournamentIsFree = false;
        public static bool EnableAutoTournamentPopUp = false;
        /// <summary>
        /// Three level numbers separated by hyphens.
        /// </summary>
        public static string TournamentAutoPopLevelList = "10-30-42";
        public static bool EnableIO = false;
        public static int TournamentOpenLevel = 12;
        /// <summary>
        /// The IO speeds come as max/min pairs, 6 and 3, for other objects and for the player.
        /// </summary>
        public static float IOMaxMoveSpeed = 6f;
        public static float IOMinMoveSpeed = 3f;
        public static float IOPlayerMaxMoveSpeed = 6f;
        public static float IOPlayerMinMoveSpeed = 3f;
    }
}
