using IxneNia.Scripts.Helpers;
using UnityEngine;

namespace _Game.Scripts.InGame.CollectableScripts
{
    /// <summary>
    /// Scene view clicks on any child select this stack root.
    /// </summary>
    [SelectionBase]
    public class CollectableStack : MonoBehaviour, IMarkerObject
    {
    }
}
