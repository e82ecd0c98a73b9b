/*
 * Test harness that draws one index from a SpawnRate every frame and tallies how often each index
 * comes up. Once the tally reaches maxCount draws, it logs the counts beside the construct ratios
 * and clears the tally, so each log covers one full bag of draws. The SpawnRate is built in Awake
 * from the inspector ratios and maxCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;
namespace _IxneNia.GenericSystems.UnlistedSystems
{
    public class SpawnRateTest : MonoBehaviour
    {
        private SpawnRate _rate;

        [SerializeField]
        private List<float> _constructRatioList;

        [SerializeField]
        private List<int> _constructIntCountList;

        [SerializeField]
        private Dictionary<int, int> _indexCounterDict;

        [SerializeField]
        private int _maxCount;

        private void Awake()
        {
            InitRatio();
        }

        private void Update()
        {
            var index = _rate.Get();
            // GetValueOrDefault starts an index not yet seen at zero.
            _indexCounterDict[index] = _indexCounterDict.GetValueOrDefault(index) + 1;
            CheckCount();
        }

        private void InitRatio()
        {
            _rate = new SpawnRate(_maxCount, _constructRatioList.ToArray());
            _indexCounterDict = new Dictionary<int, int>();
        }

        /// <summary>
        /// Logs how many times each index came in the last maxCount draws, beside the construct ratios.
        /// </summary>
        private void CheckRatio()
        {
            // One entry per ratio, with zero for indices never drawn.
            _constructIntCountList = _constructRatioList.Select((_, i) => _indexCounterDict.GetValueOrDefault(i)).ToList();
            Debug.Log($"SpawnRate counts {string.Join(", ", _constructIntCountList)} of {_maxCount} for ratios {string.Join(", ", _rate.GetConstructRatio())}");
        }

        private void CheckCount()
        {
            // Each frame adds one draw, so with maxCount 10 this logs every 10 frames.
            if (_indexCounterDict.Values.Sum() < _maxCount) return;
            CheckRatio();
            ClearCountDict();
        }

        private void ClearCountDict()
        {
            _indexCounterDict.Clear();
        }
    }
}
