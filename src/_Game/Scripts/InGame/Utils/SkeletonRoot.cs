using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.InGame.Utils;

public class SkeletonRoot : MonoBehaviour
{
    [SerializeField] private List<Transform> legs;
    [SerializeField] private List<Transform> boneRef;

    /// <summary>
    /// Returns the serialized list itself rather than a copy, so callers can change it.
    /// </summary>
    public List<Transform> Legs => legs;

    /// <summary>
    /// The bones this skeleton takes its pose from; a costume is handed the player's.
    /// </summary>
    public List<Transform> BoneRef => boneRef;
    public void SetBoneReference(List<Transform> bones) => boneRef = bones;
}
