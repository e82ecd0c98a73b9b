/*
 * Holds inspector-assigned regular and random level lists behind a static Instance set in Awake;
 * IOPlayer reads the regular list to find the current level's enemy target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IOGame
{
    public class IOLevelManager : MonoBehaviour
    {
        [SerializeField] private List<IOLevelData> regularLevelData;
        [SerializeField] private List<IOLevelData> randomLevelData;

        private static IOLevelManager _instance;

        public List<IOLevelData> RegularLevelData => regularLevelData;
        public List<IOLevelData> RandomLevelData => randomLevelData;

        public static IOLevelManager Instance => _instance;

        private void Awake()
        {
            _instance = this;
        }
    }
}
