// Temporary: part F's level catalogue with only the members the resource container calls; its real classes replace this file when they land.
using UnityEngine;

namespace IOGame
{
    public class IOLevelData : ScriptableObject { }
}

namespace _Game.Scripts.InGame.Tournament
{
    public class IOLevelCatalog : ScriptableObject
    {
        public IOGame.IOLevelData GetSpecificIoLevelData(_Game.Scripts.Data.ResourceContainer resourceContainer) => null;
    }
}
