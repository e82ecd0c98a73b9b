using UnityEngine;

namespace _Game.Scripts.InGame.Features
{
    /// <summary>
    /// Marks an accessory made of several parts: each child is worn as an accessory of its own.
    /// </summary>
    public class AccessoryMultiple : MonoBehaviour
    {
    }
}
