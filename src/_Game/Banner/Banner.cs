/*
 * Shows or hides the banner's root object when the scene starts. EnableBannerCanvas is fixed to
 * true, so Start always activates the root. The static Android and iOS helpers report the platform
 * the player is running on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _Game.Banner
{
    public class Banner : MonoBehaviour
    {
        [SerializeField] private CanvasScaler canvasScaler;
        [SerializeField] private GameObject root;

        private float _defaultHeight;

        private float defaultPixelPerUnit;

        private bool _isInit;

        /// <summary>
        /// Because this always returns true, Start never reaches DisableBanner.
        /// </summary>
        private bool EnableBannerCanvas => true;

        private void Start()
        {
            if (EnableBannerCanvas) ActivateBanner();
            else DisableBanner();
        }

        private void ActivateBanner()
        {
            root.SetActive(true);
        }

        private void DisableBanner()
        {
            root.SetActive(false);
        }

        public static bool Android()
        {

            return Application.platform == RuntimePlatform.Android;
        }

        public static bool iOS()
        {

            return Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }
}
