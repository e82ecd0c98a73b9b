namespace _Game.Scripts.InGame.Cosmetic.Data {
    using _Game.Scripts.InGame.CosmeticSpecialPower;
    using _Game.Scripts.InGame.Data;
    using UnityEngine;

    [CreateAssetMenu(fileName = "CNA_CostumeData", menuName = "Belnedex/CNA/CostumeData", order = 0)]
    public class CostumeData : CosmeticData {
        [SerializeField] private SpecialPowerDescription specialPowerDescriptionContainer;
        [SerializeField] private SpecialPower specialPower;
        [SerializeField] private float power;
        [SerializeField] private bool useCustomGradients;
        [SerializeField] private GradientData defaultGradientData;
        [SerializeField] private GradientData defaultNegativeGradientData;
        [SerializeField] private GradientData collectableGradientData;
        [SerializeField] private GradientData collectableNegativeGradientData;

        /// <summary>
        /// Reads through the description container, so a costume with no container assigned throws
        /// here instead of returning empty text.
        /// </summary>
        public string Description {
            get {
                return specialPowerDescriptionContainer.Description;
            }
        }

        public SpecialPower SpecialPower {
            get {
                return specialPower;
            }
        }

        public float Power {
            get {
                return power;
            }
        }

        public GradientData DefaultGradientData {
            get {
                return defaultGradientData;
            }
        }

        public GradientData DefaultNegativeGradientData {
            get {
                return defaultNegativeGradientData;
            }
        }

        public GradientData CollectableGradientData {
            get {
                return collectableGradientData;
            }
        }

        public GradientData CollectableNegativeGradientData {
            get {
                return collectableNegativeGradientData;
            }
        }

        /// <summary>
        /// When false, callers are expected to keep the shared gradients and ignore the four sets
        /// below.
        /// </summary>
        public bool UseCustomGradients {
            get {
                return useCustomGradients;
            }
        }
    }
}
