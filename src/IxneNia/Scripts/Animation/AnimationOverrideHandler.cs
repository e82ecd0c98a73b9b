using System.Collections.Generic;
using UnityEngine;

namespace IxneNia.Scripts.Animation
{
    public class AnimationOverrideHandler : MonoBehaviour
    {
        [SerializeField] private List<AnimationMember> animationMembers;

        [SerializeField] private AnimatorOverrideController _animatorOverrideController;
        private Animator _animator;

        private int _animatorLayerCount = 0;
        private int _animatorParameterCount = 0;

        /// <summary>
        /// Kept readonly so the same dictionary instance is always used; its entries can still be
        /// added or replaced.
        /// </summary>
        private readonly Dictionary<int, AnimatorClipInfo[]> _animatorClipInfoDict =
            new Dictionary<int, AnimatorClipInfo[]>();

        /// <summary>
        /// The field: target puts SerializeField on the hidden backing field, so Unity saves a
        /// get-only property without a setter.
        /// </summary>
        [field: SerializeField] public List<string> AnimatorLayerNames { get; }
        [field: SerializeField] public List<string> AnimatorParameterNames { get; }

        public List<AnimationClip> AnimationClips { get; }

        private void Awake() { }

        private void SetAnimationClips() { }

        private void SetAnimatorOverrideControllerClips(AnimationClip animationClip, AnimationMember animationMember,
            List<KeyValuePair<AnimationClip, AnimationClip>> animationList) { }

        private void SetAnimatorClipInfoArrays() { }

        private void SetLayerNames() { }

        private void SetParameterNames() { }
    }
}
