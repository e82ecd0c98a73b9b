using System;
using System.Collections.Generic;
using System.Linq;
using Random = System.Random;
namespace _IxneNia.GenericSystems.UnlistedSystems
{
    /// <summary>
    /// A plain C# class, not a MonoBehaviour, so owners create it with new. Get draws indices from
    /// a bag built from the construct ratios, so every maxCount draws hold each index in its ratio;
    /// GetWithRatio and Get(percents) roll each pick on its own.
    /// </summary>
    public class SpawnRate
    {
        /// <summary>
        /// The readonly dictionaries and lists can have their contents changed, but the references
        /// cannot be reassigned after construction.
        /// </summary>
        private readonly Dictionary<int, int> _spawnRateDict; 
        private readonly Dictionary<int, int> _spawnRateConstDict;
        private readonly List<float> _constructRatioList;
        private readonly List<int> _weightedIndexList;
        private readonly List<int> _currentRatioList;
        private int _currentCount;
        private int _maxCount;
        private readonly Random _random = new();

        public SpawnRate(int maxCount, params float[] constructRatios)
        {
            _maxCount = maxCount;
            _spawnRateDict = new Dictionary<int, int>();
            _spawnRateConstDict = new Dictionary<int, int>();
            _constructRatioList = constructRatios.ToList();
            _weightedIndexList = new List<int>();
            _currentRatioList = new List<int>();
            InitRatio();
            Reset();
        }

        public void Reset()
        {
            foreach (var pair in _spawnRateConstDict) _spawnRateDict[pair.Key] = pair.Value;
            _currentCount = 0;
        }

        /// <summary>
        /// Two Get overloads exist. The one with no arguments takes no per-call percentages.
        /// </summary>
        public int Get()
        {
            if (_currentCount >= _maxCount) Reset();
            var roll = _random.Next(_maxCount - _currentCount);
            var index = _spawnRateDict.First(pair => (roll -= pair.Value) < 0).Key;
            _spawnRateDict[index]--;
            _currentCount++;
            return index;
        }

        /// <summary>
        /// The params form accepts zero or more percentages, including a call with no arguments.
        /// </summary>
        public int Get(params int[] percents)
        {
            var roll = _random.Next(percents.Sum());
            return Array.FindIndex(percents, percent => (roll -= percent) < 0);
        }

        public void SetNewRatio(params int[] percents)
        {
            _currentRatioList.Clear();
            _currentRatioList.AddRange(percents);
            _weightedIndexList.Clear();
            for (var i = 0; i < percents.Length; i++) _weightedIndexList.AddRange(Enumerable.Repeat(i, percents[i]));
        }

        public int GetWithRatio()
        {
            return _weightedIndexList[_random.Next(_weightedIndexList.Count)];
        }

        /// <summary>
        /// Follows the Try pattern: read specificCount only when the method returns true.
        /// Takes up to count draws of index out of the bag at once; specificCount is how many were left.
        /// </summary>
        public bool TryGetSpecificCount(int index, int count, out int specificCount)
        {
            specificCount = -1;
            if (!_spawnRateDict.TryGetValue(index, out var left) || left == 0) return false;
            specificCount = Math.Min(left, count);
            _spawnRateDict[index] -= specificCount;
            _currentCount += specificCount;
            return true;
        }

        /// <summary>
        /// Puts count draws of index back into the bag, never above its share of maxCount.
        /// </summary>
        public bool TryGiveBack(int index, int count)
        {
            if (!_spawnRateConstDict.TryGetValue(index, out var share) || _spawnRateDict[index] + count > share) return false;
            _spawnRateDict[index] += count;
            _currentCount -= count;
            return true;
        }

        public List<float> GetConstructRatio()
        {
            return _constructRatioList;
        }

        /// <summary>
        /// Each index gets its ratio's share of maxCount, rounded; the last takes what rounding left.
        /// </summary>
        private void InitRatio()
        {
            var total = _constructRatioList.Sum();
            var given = 0;
            for (var i = 0; i < _constructRatioList.Count - 1; i++)
            {
                _spawnRateConstDict[i] = (int)Math.Round(_maxCount * _constructRatioList[i] / total);
                given += _spawnRateConstDict[i];
            }
            _spawnRateConstDict[_constructRatioList.Count - 1] = Math.Max(0, _maxCount - given);
        }
    }
}
