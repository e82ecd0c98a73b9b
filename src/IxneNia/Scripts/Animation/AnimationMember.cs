/*
 * Serializable pairing of a name with candidate clips, one of which replaces a controller clip of
 * that name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneNia.Scripts.Animation
{
   [System.Serializable]
   public class AnimationMember
   {
      public string name;
      [SerializeField] public List<AnimationClip> animationClips;
      public List<AnimationClip> AnimationClips => animationClips;
   }
}
