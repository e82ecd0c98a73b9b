/*
 * Base for formation components: subclasses supply slot positions, and the base offers random
 * horizontal jitter bounded by the serialized noise amount.
 */
using UnityEngine;

namespace Formations.Scripts
{
    public abstract class FormationBase : MonoBehaviour
    {
        [SerializeField]
        [Range(0.0f, 0.8f)]
        protected float _noise = 0.4f;

        [SerializeField]
        protected float Spread = 0.2f;

        public abstract System.Collections.Generic.IEnumerable<Vector3> EvaluatePoints();

        public Vector3 GetNoise(Vector3 pos)
        {
            // Each call draws fresh x and z in [-_noise, _noise] with y fixed at 0; with 0.4,
            // offsets reach 0.4 per axis.
            return new Vector3(Random.Range(-_noise, _noise), 0, Random.Range(-_noise, _noise));
        }
    }
}
