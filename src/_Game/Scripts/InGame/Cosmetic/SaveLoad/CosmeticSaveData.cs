using System.Collections.Generic;

namespace _Game.Scripts.InGame.Cosmetic.SaveLoad
{
    /// <summary>
    /// Without initializers, the lists and strings stay null until they are assigned.
    /// </summary>
    public class CosmeticSaveData 
    {
        public List<string> CostumeList;
        public string CurrentCostume;
        public List<string> AccessoryList;
        public string CurrentAccessory;
        public int LastUnlockedCosmeticLevel;
    }
}
