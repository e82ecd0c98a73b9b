/*
 * Serializable zone record holding the current and old IDs, purchased and open flags, and the
 * current cost.
 */
using System;

namespace _IxneNia.GenericSystems.ZoneSystems.ZoneScripts
{
    [Serializable]
    public class ZoneSaveData
    {
        public string ID;
        public string OldID;
        public bool IsPurchased;
        public int currentCost;
        public bool IsOpen;
    }
}
