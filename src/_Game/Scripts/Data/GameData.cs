using _Game.Scripts.InGame.Data;
using UnityEngine;

namespace _Game.Scripts.Data
{
    /// <summary>
    /// How costumes colour by value: the scale a value is capped at, the scale it shows full
    /// colour at, and the gradient it is coloured along.
    /// </summary>
    [CreateAssetMenu(menuName = "Scriptable Objects/Game/Game Data", fileName = "GameData")]
    public class GameData : ScriptableObject
    {
        [SerializeField] private float overDoseScale = 1;
        [SerializeField] private float maxScale = 1;
        [SerializeField] private GradientData gradientData;

        public float OverDoseScale => overDoseScale;
        public float MaxScale => maxScale;
        public GradientData GradientData => gradientData;
    }
}
