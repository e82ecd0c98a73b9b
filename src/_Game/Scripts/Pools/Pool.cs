/*
 * On Awake this object becomes the static instance, and it hands out its inspector-listed particle
 * systems by list position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.Pools
{
    /// <summary>
    /// The scene's shared effects, by index.
    /// </summary>
    public class Pool : MonoBehaviour
    {
        [SerializeField] private List<ParticleSystem> particles;

        public static Pool Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// An index outside 0 to Count - 1 throws.
        /// </summary>
        public ParticleSystem GetParticle(int index) => particles[index];
    }
}
