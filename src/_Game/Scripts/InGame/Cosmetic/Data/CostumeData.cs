/*
 * A ScriptableObject asset describing one costume: its special power and power value, gradient
 * sets, default accessory, vertical offset, IO match prefabs, material keywords and a long set of
 * tint colours, all set in the inspector and exposed read-only. The description text is not stored
 * in the asset; it comes from a dictionary passed to InitSpecialDescription and is looked up by
 * the costume's power. GetDefaultClone makes a runtime copy for the catalogue to change.
 */
namespace _Game.Scripts.InGame.Cosmetic.Data {
    using System.Collections.Generic;
    using _Game.Scripts.InGame.CosmeticSpecialPower;
    using _Game.Scripts.InGame.Data;
    using IOGame.IOCosmetic;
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
        [SerializeField] private bool lastThemeLevel;
        [SerializeField] private AccessoryData defaultAccessoryData;
        [SerializeField] private float yOffset;
        /// <summary>
        /// Null until InitSpecialDescription runs, and not serialised, so it never survives into a
        /// copy made by Instantiate.
        /// </summary>
        private Dictionary<SpecialPower, string> _descriptionDict;

        /// <summary>
        /// Reads the descriptions handed in by InitSpecialDescription, so a costume that was not
        /// given them throws here instead of returning empty text.
        /// </summary>
        public string Description {
            get {
                // A dictionary that lacks this costume's power throws KeyNotFoundException as
                // well.
                return _descriptionDict[specialPower];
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

        public bool UseCustomGradients {
            get {
                return useCustomGradients;
            }
        }

        public string CostumeName => cosmeticName;
        /// <summary>
        /// Mirrors the selection flag kept by the base class.
        /// </summary>
        public bool CurrentCostume => IsSelected;
        public bool LastThemeLevel => lastThemeLevel;
        public AccessoryData DefaultAccessoryData => defaultAccessoryData;
        public float YOffset => yOffset;
        /// <summary>
        /// The store's selection text is the power description, so it needs InitSpecialDescription
        /// to have run first.
        /// </summary>
        public override string SelectDescriptionText => Description;

        /// <summary>
        /// The IO match's pieces: the costume the player wears there, a rival's body and head, and
        /// the keywords the costume's materials switch between.
        /// </summary>
        [SerializeField] private IOCostume ioCostume;
        [SerializeField] private GameObject bodyPrefab;
        [SerializeField] private GameObject headPrefab;
        [SerializeField] private List<CharacterMaterial> characterMat;
        public IOCostume IOCostume => ioCostume;
        public GameObject BodyPrefab => bodyPrefab;
        public GameObject HeadPrefab => headPrefab;
        public List<CharacterMaterial> CharacterMat => characterMat;

        /// <summary>
        /// Serializable so that each list entry is edited in the inspector and saved with the
        /// asset.
        /// </summary>
        [System.Serializable]
        public class CharacterMaterial {
            public string Keyword;
            public string SmoothKeyword;
        }

        /// <summary>
        /// Keeps the caller's dictionary by reference, so later edits to it show up in Description.
        /// </summary>
        public void InitSpecialDescription(Dictionary<SpecialPower, string> descriptionDict) => _descriptionDict = descriptionDict;

        /// <summary>
        /// A runtime copy under the asset's name, so the catalogue can change its flags without
        /// touching the asset; it shows the given theme symbol.
        /// </summary>
        public CostumeData GetDefaultClone(bool pastLastTheme, Sprite themeSymbol) {
            // Instantiate copies only serialised fields, so the clone starts without descriptions
            // and needs its own InitSpecialDescription call.
            CostumeData clone = Instantiate(this);
            // Instantiate appends "(Clone)" to the name; restoring it keeps lookups by the asset's
            // name working.
            clone.name = name;
            // Only the clone shows the theme symbol; the asset keeps its own sprite.
            clone.cosmeticSprite = themeSymbol;
            return clone;
        }

        /// <summary>
        /// field: SerializeField saves the auto-property's backing field with the asset; white is
        /// the value for assets that never set these colours.
        /// </summary>
        [field: SerializeField] public Color TintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodySpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyRunSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyIdleSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyJumpNoParticleSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyJumpParticleSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyFallSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyWallSlideSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyDashSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyDoubleJumpSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color BodyDieSpriteTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color DustParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color DustRunParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color WallJumpParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color SlideParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color JumpParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color FallParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color CollectParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color DieParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color HeroinDieParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color RespawnParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color HeroinDieRespawnParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color CompleteParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color TrailParticleTintColor { get; private set; } = Color.white;
        [field: SerializeField] public Color TrailDiePlayerTintColor { get; private set; } = Color.white;
    }
}
