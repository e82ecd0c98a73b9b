using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// The numbers' settings: the range a character's number stays in, the body scale along it
    /// and the pickup (funnel) radius multiplier.
    /// </summary>
    public class IONumberController : MonoBehaviour
    {
        [SerializeField] private int minNumLevel = 1;
        [SerializeField] private int maxNumLevel = 1000;
        [SerializeField] private float radiusMultiplier = 1f;
        [SerializeField] private AnimationCurve levelItemScaleByLevelNumberCurve;

        public static IONumberController Instance { get; private set; }
        public int MinNumLevel => minNumLevel;
        public int MaxNumLevel => maxNumLevel;
        public float RadiusMultiplier => radiusMultiplier;
        public AnimationCurve LevelItemScaleByLevelNumberCurve => levelItemScaleByLevelNumberCurve;

        private void Awake()
        {
            Instance = this;
        }
    }
}
