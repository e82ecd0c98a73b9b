/*
 * Holds the serializable save record as mostly plain public fields with small setters. GameManager
 * fills the level number, level index, score, random flag and previous-level queue when a level is
 * won, then saves. On Initialize it reads the same fields back to restore the session.
 */
using System;
using System.Collections.Generic;
using _IxneNia.GenericSystems.ZoneSystems.ZoneScripts;
using UnityEngine;

namespace _Game.Scripts.Managers
{
    using _IxneNia.GenericSystems.UpgradeSystem;

    [Serializable]
    public class ActiveSaveData
    {
        /// <summary>
        /// Holds the player-facing level number. In auto mode the win path does not update it.
        /// </summary>
        public int levelNumber;
        /// <summary>
        /// On a win this is set to the finished level's own LevelIndex, or to the last list entry's
        /// index for a dynamic challenge. It is not set to the next level, because on the next
        /// launch Start loads the level after the stored one.
        /// </summary>
        public int levelIndex;
        /// <summary>
        /// Holds the total game score, copied from ScoreManager.GameScore on a win. On load, the
        /// score is raised by the difference so that GameScore equals this value.
        /// </summary>
        public int score;
        public bool isRandom;
        public int highScore;
        public List<UpgradeSaveData> allUpgradeSaveDataList;
        public List<ZoneSaveData> zoneSaveDataList;
        /// <summary>
        /// Set on a win from LevelManager.previousLevelList. On load it is passed on only when it
        /// is non-null.
        /// </summary>
        public Queue<int> previousLevelIndexList;
        public bool hapticDisabled;
        public bool soundDisabled;
        public int playedRandomLevelCount;
        public List<int> showedAutoPopUpTournamentLevelList; // oyuncuya turnamento özelliğini açıldığını gösterdiğimiz levellar
        public bool ratingPopupShown;
        public bool ratingPopupShownSecondTime;
        public int lastUpgradeIncomePurchasedLevelIndex;
        public int lastUpgradeLevelPurchasedLevelIndex;
        public int incomeLevel;
        public int valueLevel;
        public int levelEndRewardProgress;

        public void SetLevelNumber(int newNumber)
        {
            levelNumber = newNumber;
        }

        public void SetLevelIndex(int newIndex)
        {
            levelIndex = newIndex;
        }

        public void SetScore(int score)
        {
            this.score = score;
        }

        public void SetAllUpgrades(List<UpgradeSaveData> upgradeList)
        {
            allUpgradeSaveDataList = upgradeList;
        }

        /// <summary>
        /// Upserts by upgradeKeyName: if an entry of that name exists it is replaced in place,
        /// otherwise the new entry is appended, so each name appears at most once.
        /// allUpgradeSaveDataList must be non-null.
        /// </summary>
        public void SetUpgrade(UpgradeSaveData upgrade)
        {
            if (allUpgradeSaveDataList.Exists(x => x.upgradeKeyName == upgrade.upgradeKeyName))
            {
                var upgradeIndex = allUpgradeSaveDataList.FindIndex(x => x.upgradeKeyName == upgrade.upgradeKeyName);
                allUpgradeSaveDataList[upgradeIndex] = upgrade;
            }
            else
            {
                allUpgradeSaveDataList.Add(upgrade);
            }
        }
        
        public void SetIsRandom(bool isRandom)
        {
            this.isRandom = isRandom;
        }

        public void SetPreviousLevelList(Queue<int> previousLevelList)
        {
            previousLevelIndexList = previousLevelList;
        }

        /// <summary>
        /// Only stores the flag. Applying it to haptics is done elsewhere.
        /// </summary>
        public void SetButtonStatusForHaptic(bool isDisabled)
        {
            hapticDisabled = isDisabled;
        }
    }
}
