using UnityEngine;

namespace _Game.Scripts.InGame.EnvironmentScripts
{
    /// <summary>
    /// A hole in the track: a loose stack above it sinks into it.
    /// </summary>
    public class Hole : MonoBehaviour
    {
    }

    /// <summary>
    /// The player's carpet, which the finish line waits for.
    /// </summary>
    public class FinishCarpet : MonoBehaviour
    {
    }

    /// <summary>
    /// Marks a stack that stands for an NPC.
    /// </summary>
    public class NpcLoader : MonoBehaviour
    {
    }
}
