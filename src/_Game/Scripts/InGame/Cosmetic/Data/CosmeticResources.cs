/*
 * Gathers the costume container, the accessory container and the end-of-level reward track into
 * one asset. It passes each container's item list straight through and names the key that reward
 * settings are found under.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    [CreateAssetMenu(menuName = "ScriptableObjects/CosmeticResources", fileName = "CosmeticResources")]
    public class CosmeticResources : ScriptableObject
    {
        [SerializeField] private CostumeContainer costumeContainer;
        /// <summary>
        /// Holds the accessory container that AccessoryContainer and AccessoryCollection read from.
        /// </summary>
        [SerializeField] private AccessoryContainer accessoryContainerContainer;
        [SerializeField] private RewardCosmetics rewardCollection;
        public CostumeContainer CostumeContainer => costumeContainer;
        public AccessoryContainer AccessoryContainer => accessoryContainerContainer;
        /// <summary>
        /// Reads through the container on each access, so it throws if the container field is left
        /// unassigned in the asset.
        /// </summary>
        public List<CostumeData> CostumeCollection => costumeContainer.CostumeDataList;
        public List<AccessoryData> AccessoryCollection => accessoryContainerContainer.AccessoryDataList;
        public RewardCosmetics RewardCollection => rewardCollection;
        
        /// <summary>
        /// Returns the shared constant, unlike the container overrides, which return literals.
        /// </summary>
        public string SetAndGetLocalEndGameRemoteKey()
        {
            return CosmeticRemoteKeys.EndGameRewardKey;
        }

        /// <summary>
        /// The end-of-level reward track: the default item, then the rewards in level order.
        /// </summary>
        [Serializable]
        public class RewardCosmetics
        {
            [SerializeField] private List<CosmeticData> rewardCosmeticDataCollection;
            [SerializeField] private CosmeticData defaultCosmeticData;
            public List<CosmeticData> RewardCosmeticDataCollection => rewardCosmeticDataCollection;
            public CosmeticData DefaultCosmeticData => defaultCosmeticData;
        }
    }
}
