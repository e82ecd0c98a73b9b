/*
 * Plain save record for the cosmetic system, holding owned costume and accessory name lists with
 * the current pick of each, the last unlocked level, encoded flag strings, and a set of tint
 * colors for body sprites, particles, trail and accessory.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.SaveLoad
{
    public class CosmeticSaveData 
    {
        /// <summary>
        /// Lists and strings start as null on a new instance, so they must be assigned before
        /// anything reads them.
        /// </summary>
        public List<string> CostumeList;
        public string CurrentCostumeName;
        public List<string> AccessoryList;
        public string CurrentAccessoryName;
        /// <summary>
        /// Level number of the most recent cosmetic unlock; an int field is 0 on a fresh record.
        /// </summary>
        public int LastUnlockedCosmeticLevel;

        /// <summary>
        /// Each item's flags, encoded by CosmeticEncoder as '/'-joined "name,Y,N,N,N,Y" entries.
        /// </summary>
        public string CostumeDatasKey;
        public string AccessoryDatasKey;

        /// <summary>
        /// Unity Color fields default to (0,0,0,0), fully transparent black, when never set.
        /// </summary>
        public Color CurrentTintColor;
        public Color CurrentBodySpriteTintColor;
        public Color CurrentBodyRunSpriteTintColor;
        public Color CurrentBodyIdleSpriteTintColor;
        public Color CurrentBodyJumpNoParticleSpriteTintColor;
        public Color CurrentBodyJumpParticleSpriteTintColor;
        public Color CurrentBodyFallSpriteTintColor;
        public Color CurrentBodyWallSlideSpriteTintColor;
        public Color CurrentBodyDashSpriteTintColor;
        public Color CurrentBodyDoubleJumpSpriteTintColor;
        public Color CurrentBodyDieSpriteTintColor;
        public Color CurrentDustParticleTintColor;
        public Color CurrentDustRunParticleTintColor;
        public Color CurrentWallJumpParticleTintColor;
        public Color CurrentSlideParticleTintColor;
        public Color CurrentJumpParticleTintColor;
        public Color CurrentFallParticleTintColor;
        public Color CurrentCollectParticleTintColor;
        public Color CurrentDieParticleTintColor;
        public Color CurrentHeroinDieParticleTintColor;
        public Color CurrentRespawnParticleTintColor;
        public Color CurrentHeroinDieRespawnParticleTintColor;
        public Color CurrentCompleteParticleTintColor;
        public Color CurrentTrailParticleTintColor;
        public Color CurrentTrailDiePlayerTintColor;
        public Color CurrentAccessoryTintColor;
    }
}
