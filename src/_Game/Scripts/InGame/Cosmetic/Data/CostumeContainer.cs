/*
 * A list of costume assets plus a default one, made as an editor asset, that also names the key
 * its settings are found under.
 */
using System.Collections.Generic;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    [CreateAssetMenu(fileName = "CostumeContainer", menuName = "CharacterResources/CostumeContainer", order = 1)]
    public class CostumeContainer : CosmeticContainer
    {
        [SerializeField] private List<CostumeData> costumeDataList;
        [SerializeField] private CostumeData defaultCostumeData;
        public List<CostumeData> CostumeDataList => costumeDataList;
        public CostumeData DefaultCostumeData => defaultCostumeData;

        /// <summary>
        /// Returns the same text as CosmeticRemoteKeys.CostumeKey, so the two must be changed
        /// together to stay equal.
        /// </summary>
        public override string SetAndGetLocalRemoteKey()
        {
            return "Costume";
        }
    }
}
