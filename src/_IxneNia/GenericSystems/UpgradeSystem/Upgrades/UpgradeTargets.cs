// The objects the capacity, speed and start upgrades write to. This game has no trucks, fires,
// volunteers or silos, so each keeps only the value its upgrade sets.
using UnityEngine;

namespace _Game.Scripts.InGame.ObjectScripts
{
    public class WaterTruckBC : MonoBehaviour
    {
        public static float CapacityMultiplier { get; set; }
    }
}

namespace _Game.Scripts.InGame.FireScripts
{
    public class FireManager : MonoBehaviour
    {
        public static float ExtraFiremanCount { get; set; }
    }

    public class FireBC : MonoBehaviour
    {
        public static float ExtinguishSpeed { get; set; }
    }
}

namespace _Game.Scripts.InGame.UnitScripts
{
    public class WaveContainer : MonoBehaviour
    {
        public static float VolunteerWaitCount { get; set; }
    }

    public class NPCSpawnPointBC : MonoBehaviour
    {
        public static float SpawnMultiplier { get; set; }
    }
}

namespace _Game.Scripts.InGame.WorldScripts
{
    public class SiloBC : MonoBehaviour
    {
        public static float FillSpeed { get; set; }
    }
}

namespace _Game.Scripts.Levels
{
    public static class LevelLoader
    {
        public static int ExtraLevel { get; private set; }

        public static void AddExtraLevel(int extraLevel) => ExtraLevel = extraLevel;
    }
}
