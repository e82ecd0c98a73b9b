using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    [CreateAssetMenu(menuName = "ScriptableObjects/CosmeticResources", fileName = "CosmeticResources")]
    public class CosmeticResources : ScriptableObject
    {
        [SerializeField] private CostumeContainer costumeContainer;
        [SerializeField] private AccessoryContainer accessoryContainerContainer;
        public CostumeContainer CostumeContainer => costumeContainer;
        public AccessoryContainer AccessoryContainer => accessoryContainerContainer;
        
        /// <summary>
        /// Returns the shared constant, so this key follows any change made in CosmeticRemoteKeys.
        /// </summary>
        public string SetAndGetLocalEndGameRemoteKey()
        {
            return CosmeticRemoteKeys.EndGameRewardKey;
        }
    }
}
