using System;
using System.Collections.Generic;
using Random = System.Random;
namespace _IxneNia.GenericSystems.UnlistedSystems
{
    /// <summary>
    /// A plain C# class, not a MonoBehaviour, so owners create it with new.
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

        public void Reset()
        {
        }

        /// <summary>
        /// Two Get overloads exist. The one with no arguments takes no per-call percentages.
        /// </summary>
        public int Get()
        {
            return -1;
        }

        /// <summary>
        /// The params form accepts zero or more percentages, including a call with no arguments.
        /// </summary>
        public int Get(params int[] percents)
        {
            return -1;
        }

        public void SetNewRatio(params int[] percents)
        {
        }

        public int GetWithRatio()
        {
            return -1;
        }

        /// <summary>
        /// Follows the Try pattern: read specificCount only when the method returns true.
        /// </summary>
        public bool TryGetSpecificCount(int index, int count, out int specificCount)
        {
            specificCount = -1;
            return false;
        }

        public bool TryGiveBack(int index, int count)
        {
            return false;
        }

        public List<float> GetConstructRatio()
        {
            return null;
        }

        private void InitRatio()
        {
        }
    }
}
