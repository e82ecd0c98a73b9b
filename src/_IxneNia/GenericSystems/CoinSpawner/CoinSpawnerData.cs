using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _IxneNia.GenericSystems.CoinSpawner
{
    [CreateAssetMenu(fileName = "CoinSpawnerData", menuName = "DefaultCompany/CoinSpawner/CoinSpawnerData")]
    public class CoinSpawnerData : ScriptableObject
    {
        [SerializeField] private CoinType currentCoinType;
        [SerializeField] private List<CoinProfile> coinProfileList;
        
        public CoinProfile GetCoinProfile()
        {
            // First throws InvalidOperationException when no profile matches currentCoinType, so
            // the list must hold one for each type selected.
            return coinProfileList.First(x => x.CoinType == currentCoinType);
        }
    }
}
