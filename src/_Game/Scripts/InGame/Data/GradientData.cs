using UnityEngine;

namespace _Game.Scripts.InGame.Data
{
    /// <summary>
    /// Asset holding the colour gradient that a costume or collectable is tinted along.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/GradientData", fileName = "GradientData")]
    public class GradientData : ScriptableObject
    {
    }
}
