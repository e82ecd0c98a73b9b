using System.IO;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;
using _IxneNia.Scripts.SaveSystem;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// Keeps the game's ActiveSaveData on disk with the cosmetic save manager's JSON writer, in a
    /// file of its own.
    /// </summary>
    public class LocalDiskSaveManager : CosmeticLocalDiskSaveManager, IGameSaveManager
    {
        public ActiveSaveData ActiveData { get; private set; } = new ActiveSaveData();

        /// <summary>
        /// Loads the save when there is one; otherwise starts a fresh record and returns false.
        /// </summary>
        public bool FindActiveSaveData()
        {
            if (!File.Exists(GetInGameSaveDataPath()))
            {
                ActiveData = new ActiveSaveData();
                return false;
            }

            ActiveData = Load<ActiveSaveData>();
            return true;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(GetInGameSaveDataPath()));
            Save(ActiveData);
        }

        public override string GetInGameSaveDataPath() => base.GetInGameSaveDataPath().Replace("Datas.json", "GameDatas.json");
    }
}
