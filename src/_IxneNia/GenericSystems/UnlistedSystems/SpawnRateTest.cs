using System;
using System.Collections.Generic;
using MoreMountains.Utilities;
using UnityEngine;
using Random = System.Random;
namespace _IxneNia.GenericSystems.UnlistedSystems
{
    /// <summary>
    /// This component is for testing, and it drives a SpawnRate from inside the scene.
    /// </summary>
    public class SpawnRateTest : MonoBehaviour
    {
        private SpawnRate _rate;

        /// <summary>
        /// The inspector fields below let the test's state be viewed in the Editor.
        /// </summary>
        [SerializeField]
        private List<float> _constructRatioList;

        [SerializeField]
        private List<int> _constructIntCountList;

        /// <summary>
        /// Unity does not serialize Dictionary fields, so this field will not appear in the
        /// inspector.
        /// </summary>
        [SerializeField]
        private Dictionary<int, int> _indexCounterDict;

        [SerializeField]
        private int _maxCount;

        /// <summary>
        /// Awake runs before any Update, so setup belongs here.
        /// </summary>
        private void Awake()
        {
        }

        /// <summary>
        /// Update runs once per frame while the component is enabled.
        /// </summary>
        private void Update()
        {
        }

        private void InitRatio()
        {
        }

        private void CheckRatio()
        {
        }

        private void CheckCount()
        {
        }

        private void ClearCountDict()
        {
        }
    }
}
