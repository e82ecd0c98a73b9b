using System;
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic
{
    /// <summary>
    /// A struct, so reading it from a list or field gives a copy; changes must be written back.
    /// </summary>
    [Serializable]
    public struct CosmeticFlags
    {
        [Tooltip("Shows this Cosmetic is allowed for purchase via player coin")]
        public bool allowed;
        [Tooltip("Shows this Cosmetic is bought by player")]
        public bool purchased;
        [Tooltip("Shows this Cosmetic will come at events")]
        public bool eventBased;
        [Tooltip("Shows this Cosmetic is given by event or activated while working as temporary cosmetic item")]
        public bool available;
        [Tooltip("Shows this Cosmetic is already showed on player")]
        public bool showed;
        [Tooltip("Shows this Cosmetic if it is unlocked to purchase or not")]
        public bool unlocked;
        /// <summary>
        /// These three carry no tooltip and are independent bools.
        /// </summary>
        public bool free;
        public bool rewarded;
        public bool priced;
    }
}
