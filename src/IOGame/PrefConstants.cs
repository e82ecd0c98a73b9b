using IOGame;
using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// Keys and defaults for values kept in player prefs; changing a key string makes saved
    /// progress unreadable under the new name.
    /// </summary>
    public static class PrefConstants
    {
        public const string IO_Level_Index = "IO_Level_Index"; // Used for indexing current level
        public const int IO_Level_Index_Default = 0;
        public const string IO_Level_Number = "IO_Level_Number"; // Used for the level during gameplay
        /// <summary>
        /// Starts at 1, unlike the index, which starts at 0.
        /// </summary>
        public const int IO_Level_Number_Default = 1;
        public const string IO_Level_Random = "IO_Level_Random";        // Used for random indexed level
        public const int IO_Level_Random_Default = 0;
        
        public const string IO_Score = "IO_Score";        // Used for score accumulation
        public const int IO_Score_Default = 0;
        
        /// <summary>
        /// Used for index to randomize the role of main level systems instead of indexing directly
        /// </summary>
        public static int CurrentIOLevelIndex;
    }
}
