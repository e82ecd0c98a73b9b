/*
 * A list of accessory assets plus a default one, made as an editor asset, that also names the key
 * its settings are found under.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    [CreateAssetMenu(fileName = "AccessoryContainer", menuName = "CharacterResources/AccessoryContainer", order = 4)]
    public class AccessoryContainer : CosmeticContainer
    {
        [SerializeField] private List<AccessoryData> accessoryDataList;
        [SerializeField] private AccessoryData defaultAccessoryData;
    
        public List<AccessoryData> AccessoryDataList => accessoryDataList;
        public AccessoryData DefaultAccessoryData => defaultAccessoryData;
        /// <summary>
        /// Returns the same text as CosmeticRemoteKeys.AccessoryKey, so the two must be changed
        /// together to stay equal.
        /// </summary>
        public override string SetAndGetLocalRemoteKey()
        {
            return "Accessory";
        }
    }
}
