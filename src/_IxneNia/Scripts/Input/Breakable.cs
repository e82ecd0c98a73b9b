using UnityEngine;

namespace _IxneNia.Scripts.Input
{
    /// <summary>
    /// Marks a UI element that takes the touches landing on it, so the input manager reports them
    /// as UI hits.
    /// </summary>
    public class Breakable : MonoBehaviour
    {
    }
}
