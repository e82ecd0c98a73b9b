using System;
using System.Linq;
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

        /// <summary>
        /// A cosmetic that is neither bought nor unlocked yet, allowed for purchase.
        /// </summary>
        public static CosmeticFlags DefaultCosmetic => new CosmeticFlags(true, false, false, false, false);

        /// <summary>
        /// The five saved flags, in the order the save writes them.
        /// </summary>
        public CosmeticFlags(bool allowed, bool purchased, bool available, bool showed, bool unlocked) : this()
        {
            this.allowed = allowed;
            this.purchased = purchased;
            this.available = available;
            this.showed = showed;
            this.unlocked = unlocked;
        }

        public bool IsBought { get => purchased; set => purchased = value; }
        public bool IsUnlocked { get => unlocked; set => unlocked = value; }

        /// <summary>
        /// The five saved flags as ','-joined Y/N values, for example "Y,N,N,N,Y".
        /// </summary>
        public string BoolToString() => string.Join(",", new[] { allowed, purchased, available, showed, unlocked }.Select(x => x.BoolToString()));
    }
}
