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
    }
}
