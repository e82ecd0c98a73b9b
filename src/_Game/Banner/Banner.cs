using MoreMountains.Tools;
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
        /// Always true, so nothing here switches the banner canvas off.
        /// </summary>
        private bool EnableBannerCanvas => true;

        private void Start()
        {
            
        }

        private void ActivateBanner()
        {
            
        }

        private void DisableBanner()
        {
            
        }

        /// <summary>
        /// Both platform checks return true on every platform.
        /// </summary>
        public static bool Android()
        {

            return true;
        }

        public static bool iOS()
        {

            return true;
        }
    }
}
