using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.InGame.Utils;

public class SkeletonRoot : MonoBehaviour
{
    [SerializeField] private List<Transform> legs;

    /// <summary>
    /// Returns the serialized list itself rather than a copy, so callers can change it.
    /// </summary>
    public List<Transform> Legs => legs;
}
