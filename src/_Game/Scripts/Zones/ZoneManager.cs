/*
 * On Awake this object becomes the static instance. It keeps the zone states from the loaded save,
 * and the list stays empty until LoadSaveData runs.
 */
using System.Collections.Generic;
using _Game.Scripts.Managers;
using _IxneNia.GenericSystems.ZoneSystems.ZoneScripts;
using UnityEngine;

namespace _Game.Scripts.Zones
{
    /// <summary>
    /// Holds the zones' saved states, read from the save at launch.
    /// </summary>
    public class ZoneManager : MonoBehaviour
    {
        public static ZoneManager Instance { get; private set; }

        public List<ZoneSaveData> ZoneSaveDataList { get; private set; } = new List<ZoneSaveData>();

        private void Awake()
        {
            Instance = this;
        }

        public void LoadSaveData(ActiveSaveData saveData)
        {
            // A save without zone data gives an empty list, so readers never get null. The list is
            // the save's own object, so edits to it reach the save data.
            ZoneSaveDataList = saveData.zoneSaveDataList ?? new List<ZoneSaveData>();
        }
    }
}
