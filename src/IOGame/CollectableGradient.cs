using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// Asset wrapper that exposes a serialized Gradient as read-only to collectables.
    /// </summary>
    [CreateAssetMenu(fileName = "CollectableGradient", menuName = "DefaultCompany/Collectable/CollectableGradient")]
    public class CollectableGradient : ScriptableObject
    {
        [SerializeField] private Gradient gradient;
        public Gradient Gradient => gradient;

        /// <summary>
        /// A colour picked at random along the gradient.
        /// </summary>
        public Color GetNextColor() => gradient.Evaluate(Random.value);
    }
}
