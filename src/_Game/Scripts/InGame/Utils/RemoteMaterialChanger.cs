using System.Collections.Generic;
using _Game.Keys;
using IxneNia.Scripts;
using UnityEngine;

namespace _Game.Scripts.InGame.Utils
{
    /// <summary>
    /// Gives each level its skybox and road material, in turn by level index. A remote value of 0
    /// or more for OverrideLevelSkybox or OverrideLevelRoad picks that entry for every level.
    /// </summary>
    public class RemoteMaterialChanger : MonoBehaviour
    {
        [SerializeField] private List<Material> skyboxMaterials;
        [SerializeField] private List<Material> roadMaterials;
        [SerializeField] private List<Renderer> roadRenderers;

        public void SetMaterialBasedOnLevel(int levelIndex)
        {
            if (skyboxMaterials.Count > 0)
                RenderSettings.skybox = skyboxMaterials[Pick(RemoteKeys.OverrideLevelSkybox, levelIndex, skyboxMaterials.Count)];

            if (roadMaterials.Count > 0)
            {
                var road = roadMaterials[Pick(RemoteKeys.OverrideLevelRoad, levelIndex, roadMaterials.Count)];
                roadRenderers.ForEach(r => r.sharedMaterial = road);
            }
        }

        private static int Pick(string remoteKey, int levelIndex, int count)
        {
            var overrideIndex = PublisherExtension.GetRemoteInt(remoteKey, -1);
            return overrideIndex >= 0 ? overrideIndex % count : Mathf.Abs(levelIndex) % count;
        }
    }
}
