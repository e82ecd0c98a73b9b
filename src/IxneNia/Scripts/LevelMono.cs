using System.Collections.Generic;
using _IxneNia.Scripts.Interfaces;
using UnityEngine;

namespace IxneNia.Scripts
{
    /// <summary>
    /// Base for level objects. All hooks are empty virtuals, so a subclass overrides only what it
    /// needs.
    /// </summary>
    public abstract class LevelMono : MonoBehaviour, IInitializable
    {
        [SerializeField] private int levelIndex;
        [SerializeField] private List<Transform> challengeTransformList;
        [SerializeField] private int activeCheckPointAmount;

        public int LevelIndex => levelIndex;
        public List<Transform> ChallengeTransformList => challengeTransformList;
        public int ActiveCheckPointAmount => activeCheckPointAmount;

        public virtual void Initialize()
        {
        }

        public virtual void FireLevelWinCase()
        {
        }

        public virtual void FireLevelFailCase()
        {
        }

        /// <summary>
        /// Puts a copy of the given level prefab beside this level, under the level manager, and
        /// returns it initialized; the manager then treats the copy as its current level.
        /// </summary>
        public LevelMono LoadLevel(Transform level)
        {
            var loaded = Instantiate(level, transform.parent).GetComponent<LevelMono>();
            loaded.Initialize();
            return loaded;
        }
    }
}
