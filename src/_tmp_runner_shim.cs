// Temporary: part C's cosmetic types and part F's level catalogue with only the members the runner calls; their real classes replace this file when they land.
using System.Collections.Generic;
using _Game.Scripts.InGame.Data;
using TMPro;
using UnityEngine;

namespace _Game.Scripts.InGame.Features
{
    public class CostumeBase : MonoBehaviour
    {
        [SerializeField] private List<Renderer> rendererList;
        [SerializeField] private TextMeshProUGUI textField;
        [SerializeField] private Transform textBaseRoot;
        [SerializeField] private Transform textUpRoot;
        [SerializeField] private Transform textForwardRoot;
        [SerializeField] private ParticleSystem changeParticle;
        [SerializeField] private Renderer modelRenderer;
        [SerializeField] private GameObject explodedModel;
        public GameObject targetPrefab;
        public Material bodyMaterial;
        public Material symbolMaterial;
        public bool defaultGradientOverride;
        public List<GradientData> defaultGradients;
        public List<GradientData> negativeGradients;
        public List<Renderer> RendererList => rendererList;
        public TextMeshProUGUI TextField => textField;
        public Transform TextBaseRoot => textBaseRoot;
        public Transform TextUpRoot => textUpRoot;
        public Transform TextForwardRoot => textForwardRoot;
        public ParticleSystem ChangeParticle => changeParticle;
        public Renderer ModelRenderer => modelRenderer;
        public GameObject ExplodedModel => explodedModel;
    }

    public class AccessoryBase : MonoBehaviour
    {
        public GameObject targetPrefab;
    }
}

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    public class CosmeticData : ScriptableObject
    {
        [SerializeField] protected GameObject cosmeticBlueprint;
        public GameObject CosmeticBlueprint => cosmeticBlueprint;
    }
    public class CostumeData : CosmeticData { }
    public class AccessoryData : CosmeticData { }
}

namespace _Game.Scripts.InGame.Cosmetic
{
    public class CosmeticManager : MonoBehaviour
    {
        public static CosmeticManager Instance { get; private set; }
    }
}

namespace _Game.Scripts.InGame.StoreSystem
{
    public class StoreUIManager : MonoBehaviour { }
}

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    public class CosmeticResources : ScriptableObject { }
}

// Part F's level catalogue, as the resource container calls it.
namespace IOGame
{
    public class IOLevelData : ScriptableObject { }
}

namespace _Game.Scripts.InGame.Tournament
{
    public class IOLevelCatalog : ScriptableObject
    {
        public IOGame.IOLevelData GetSpecificIoLevelData(_Game.Scripts.Data.ResourceContainer resourceContainer) => null;
    }
}
