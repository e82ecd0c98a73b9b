/*
 * Attaches optional components to this GameObject in Awake; two inspector flags choose which ones
 * are added.
 */
using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    public  class MarkerPlatformManager : MonoBehaviour
    {
        /// <summary>
        /// Both values are passed unchanged to ComManager.Init, and only when canAddComManager is
        /// set.
        /// </summary>
        [SerializeField] private string AppID;
        [SerializeField] private string AuthorizationKey;

        [SerializeField] private bool canAddComManager;
        [SerializeField] private bool canAddAnalytics;

        void Awake()
        {
            if (canAddComManager is true)
            {
                AddComManager();
            }

            if (canAddAnalytics is true)
            {
                AddAnalyticsManager();
            }
        }

        private void AddComManager()
        {
            gameObject.AddComponent<ComManager>().Init(AppID, AuthorizationKey);
        }

        private void AddAnalyticsManager()
        {
        }
    }
}
