/*
 * In Awake, takes the Animator and replaces clips in the serialized override controller. Each clip
 * whose name equals a member's name gets a clip picked at random from that member. The handler
 * then assigns the controller to the animator and copies the animator's layer names and parameter
 * names into public lists. The names are read after the controller is assigned, so they come from
 * the override controller.
 */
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

        private readonly Dictionary<int, AnimatorClipInfo[]> _animatorClipInfoDict =
            new Dictionary<int, AnimatorClipInfo[]>();

        /// <summary>
        /// The field: target puts SerializeField on the hidden backing field; a get-only property's
        /// field is readonly, which Unity does not save, so the lists start empty and Awake fills them.
        /// </summary>
        [field: SerializeField] public List<string> AnimatorLayerNames { get; } = new List<string>();
        [field: SerializeField] public List<string> AnimatorParameterNames { get; } = new List<string>();

        public List<AnimationClip> AnimationClips { get; }

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            SetAnimationClips();
            SetLayerNames();
            SetParameterNames();
        }

        /// <summary>
        /// Each controller clip named like a member is overridden by one of the member's clips,
        /// picked at random; the animator then plays the override controller.
        /// </summary>
        private void SetAnimationClips()
        {
            var animationList = new List<KeyValuePair<AnimationClip, AnimationClip>>();
            // Every member is compared with every controller clip, so a clip gets one pair for
            // each member sharing its name, and clips matching no member keep their original.
            foreach (AnimationMember animationMember in animationMembers)
            {
                foreach (AnimationClip animationClip in _animatorOverrideController.animationClips)
                {
                    SetAnimatorOverrideControllerClips(animationClip, animationMember, animationList);
                }
            }

            // The pairs are applied in one call before the controller is assigned, so the animator
            // plays the overridden clips from Awake onward.
            _animatorOverrideController.ApplyOverrides(animationList);
            _animator.runtimeAnimatorController = _animatorOverrideController;
        }

        private void SetAnimatorOverrideControllerClips(AnimationClip animationClip, AnimationMember animationMember,
            List<KeyValuePair<AnimationClip, AnimationClip>> animationList)
        {
            if (animationClip.name != animationMember.name) return;
            // The integer Range excludes its maximum, so with three clips the index is 0, 1 or 2;
            // a matched member must hold at least one clip.
            AnimationClip overrideClip = animationMember.AnimationClips[Random.Range(0, animationMember.AnimationClips.Count)];
            animationList.Add(new KeyValuePair<AnimationClip, AnimationClip>(animationClip, overrideClip));
        }

        private void SetAnimatorClipInfoArrays() { }

        private void SetLayerNames()
        {
            _animatorLayerCount = _animator.layerCount;
            for (int i = 0; i < _animatorLayerCount; i++) AnimatorLayerNames.Add(_animator.GetLayerName(i));
        }

        private void SetParameterNames()
        {
            // Awake calls SetAnimationClips first, so these parameters belong to the override
            // controller it assigned.
            AnimatorControllerParameter[] parameters = _animator.parameters;
            _animatorParameterCount = parameters.Length;
            foreach (AnimatorControllerParameter parameter in parameters) AnimatorParameterNames.Add(parameter.name);
        }
    }
}
