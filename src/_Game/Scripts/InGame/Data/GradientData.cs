using UnityEngine;

namespace _Game.Scripts.InGame.Data
{
    /// <summary>
    /// A colour ramp asset: the material a collectable shows, its gradient by value and the effects
    /// that go with that colour.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/GradientData", fileName = "GradientData")]
    public class GradientData : ScriptableObject
    {
        public Material mat;
        public Gradient gradient = new Gradient();
        [SerializeField] private ParticleSystem hitParticle;
        [SerializeField] private GameObject explodedModel;

        public Gradient Gradient => gradient;
        public ParticleSystem HitParticle => hitParticle;
        public GameObject ExplodedModel => explodedModel;

        /// <summary>
        /// The gradient's colour at the value, as the shader's colour vector.
        /// </summary>
        public Vector4 GetColors(float value)
        {
            var color = gradient.Evaluate(value);
            return new Vector4(color.r, color.g, color.b, color.a);
        }
    }
}
