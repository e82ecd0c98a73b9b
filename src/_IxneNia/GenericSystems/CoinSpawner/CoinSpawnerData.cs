/*
 * An asset holding coin spawning settings: the active coin type, one profile per type, sprite
 * directories, a fixed per-coin value with a minimum and maximum, and a maximum count.
 * GetCoinProfile returns the profile that matches the active type.
 */
using System.Collections.Generic;
using System.Linq;
using IxneNia.GenericSystems.CoinSpawner;
using UnityEngine;

namespace _IxneNia.GenericSystems.CoinSpawner
{
    [CreateAssetMenu(fileName = "CoinSpawnerData", menuName = "DefaultCompany/CoinSpawner/CoinSpawnerData")]
    public class CoinSpawnerData : ScriptableObject
    {
        [SerializeField] private CoinType currentCoinType;
        [SerializeField] private List<CoinProfile> coinProfileList;
        [SerializeField] private string coinSpriteDirectory;
        [SerializeField] private bool doRuntimeIconChange;
        [SerializeField] private string runtimeIconChangeDirectory;
        /// <summary>
        /// These initial values apply to a newly created asset until they are edited in the
        /// inspector.
        /// </summary>
        [SerializeField] private int valuePerCoin = 1;
        [SerializeField] private int minValuePerCoin = 1;
        [SerializeField] private int maxValuePerCoin = 1;
        [SerializeField] private int maxAllowedCount = 20;

        public string CoinSpriteDirectory => coinSpriteDirectory;
        public bool DoRuntimeIconChange => doRuntimeIconChange;
        public string RuntimeIconChangeDirectory => runtimeIconChangeDirectory;
        public int ValuePerCoin => valuePerCoin;
        public int MinValuePerCoin => minValuePerCoin;
        public int MaxValuePerCoin => maxValuePerCoin;
        public int MaxAllowedCount => maxAllowedCount;
        
        public CoinProfile GetCoinProfile()
        {
            // First returns the earliest match when several profiles share a type, and throws
            // InvalidOperationException when none match.
            return coinProfileList.First(x => x.coinType == currentCoinType);
        }
    }
}
