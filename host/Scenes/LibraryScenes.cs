// The "Library" scene: the framework's sample components (clone tester, spawn rates, effects, banner, platform add-ons).
using System.Collections.Generic;
using _Game.Banner;
using _IxneNia.GenericSystems.UnlistedSystems;
using _IxneNia.Scripts.InstantiateSystem.Tester;
using _IxneNia.Scripts.Managers;
using EpicToonFX;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Maps the scene name Library to its builder in Engine.Scenes.
        /// </summary>
        static partial void RegisterLibraries() => Engine.Scenes["Library"] = BuildLibrary;

        private static void BuildLibrary()
        {
            // The two prefabs are added under their resource paths before the InstantiateTester
            // object is made.
            Resources.Add("Prefabs/TestPrefab/CloneTest1", Engine.Prefab("CloneTest1"));
            Resources.Add("Prefabs/Enemy", Engine.Prefab("Enemy"));
            Loader.Make("InstantiateTester", null, typeof(InstantiateTester));

            // The cap is 10, with ratios 0.5, 0.3 and 0.2, which sum to 1.
            Loader.Make("SpawnRateTest", null, typeof(SpawnRateTest))
                .GetComponent<SpawnRateTest>().Set("_maxCount", 10).Set("_constructRatioList", new List<float> { 0.5f, 0.3f, 0.2f });

            // Life is 1 with killAfterLife on; the sound object gets an AudioSource for its
            // randomizer.
            Loader.Make("Explosion Light", null, typeof(Light), typeof(ETFXLightFade))
                .GetComponent<ETFXLightFade>().Set("life", 1f).Set("killAfterLife", true);
            Loader.Make("Explosion Sound", null, typeof(AudioSource), typeof(ETFXPitchRandomizer));
            // The rotate vector is 90 about the y axis only.
            Loader.Make("Spinner", null, typeof(ETFXRotation)).GetComponent<ETFXRotation>().Set("rotateVector", new Vector3(0, 90, 0));

            // The banner root is made inactive and handed to Banner along with the banner's own
            // CanvasScaler.
            var bannerRoot = Loader.Make("Banner Root");
            bannerRoot.SetActive(false);
            var banner = Loader.Make("Banner", null, typeof(CanvasScaler), typeof(Banner));
            banner.GetComponent<Banner>().Set("canvasScaler", banner.GetComponent<CanvasScaler>()).Set("root", bannerRoot);

            // The platform manager gets fixed AppID and AuthorizationKey strings, with
            // canAddComManager switched on.
            Loader.Make("Platform", null, typeof(MarkerPlatformManager)).GetComponent<MarkerPlatformManager>()
                .Set("AppID", "library-app").Set("AuthorizationKey", "library-key").Set("canAddComManager", true);
        }
    }
}
