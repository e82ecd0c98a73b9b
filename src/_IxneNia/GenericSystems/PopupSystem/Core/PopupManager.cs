/*
 * Keeps one live copy of each popup prefab, made at Start and keyed by PopupType, and reopens that
 * same copy on each request. The Open methods go through LoadPopup, which moves the popup to the
 * front, sets its callbacks and may move it to a spawn point. LoadPopup then opens the popup, or
 * puts it behind a waiting queue if the popup is not High priority. High priority popups first
 * close every open popup that is not persistent. QueuePopup and OpenPopup feed the queue, and
 * NextPopup opens one entry per call. Because the copies are made in Start, an Open call made
 * before Start finds no key.
 */
using System;
using System.Collections.Generic;
using _Game.Scripts.Managers;
using _IxneNia.GenericSystems.GenericHelpers;
using _IxneNia.GenericSystems.PopupSystem.CooldownPopup;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using _IxneNia.GenericSystems.PopupSystem.OfferPopup;
using _IxneNia.GenericSystems.PopupSystem.PopupMenus;
using _IxneNia.GenericSystems.PopupSystem.ReminderPopup;
using _IxneNia.GenericSystems.UpgradeSystem;
using UnityEngine;
using Object = UnityEngine.Object;

// ReSharper disable InconsistentNaming
namespace _IxneNia.GenericSystems.PopupSystem.Core
{
    /// <summary>
    /// An execution order of -15 runs this component's Awake and Start before scripts on the
    /// default order, so Instance and the popup copies exist before those scripts run.
    /// </summary>
    [DefaultExecutionOrder(-15)]
    public class PopupManager : MonoBehaviour
    {
        /// <summary>
        /// The first Awake claims this field; any later manager destroys its whole GameObject.
        /// </summary>
        public static PopupManager Instance;

        [SerializeField] private List<PopupBase> popupBaseList;
        [SerializeField] private Transform       cooldownSpawnTransform;
        [SerializeField] private Transform       miniOfferSpawnTransform;
        [SerializeField] private OneTimeSpecialOffer oneTimeSpecialOffer;

        /// <summary>
        /// Dictionary.Add throws if two prefabs in popupBaseList share a PopupType.
        /// </summary>
        private readonly Dictionary<PopupType, PopupBase> _popupDict = new();
        /// <summary>
        /// NextPopup raises this each time it drops a locked offer from the queue.
        /// </summary>
        public           Action                           LoadNextPopup;

        private Queue<PopupType>                 _popupQueue = new();
        /// <summary>
        /// This holds only the copies whose IsPersistent is true, and is filled beside _popupDict.
        /// </summary>
        private Dictionary<PopupType, PopupBase> _persistentPopupDict = new();

        private List<PopupBase> PopupBaseList => popupBaseList;

        private Dictionary<PopupType, PopupBase> PopupDict => _popupDict;

        private GameManager GameManager => GameManager.Instance;
        

        public OneTimeSpecialOffer OneTimeSpecialOffer => oneTimeSpecialOffer;

        #region Unity Methods

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            InitPopups();
        }

        #endregion

        private void InitPopups()
        {
            foreach (PopupBase popupBase in PopupBaseList)
            {
                // Each copy is parented under this manager and made inactive, so it stays hidden
                // until Open.
                PopupBase newPopup = Instantiate(popupBase, transform, true);
                
                newPopup.gameObject.SetActive(false);

                PopupDict.Add(newPopup.PopupType, newPopup);

                if (!newPopup.IsPersistent) continue;

                _persistentPopupDict.Add(newPopup.PopupType, newPopup);
            }
        }

        #region OfferPopup

        public SpecialOfferPopup OpenOfferPopupCentered(
            IPopupOffer targetPopupOffer)
        {
            var popup = LoadPopup(PopupType.OfferCentered)
                .GetComponent<SpecialOfferPopup>();

            // The card is set even when LoadPopup queued this popup instead of opening it, so the
            // reused copy already holds its data when the queue reaches it.
            popup.SetCard(targetPopupOffer);

            return popup;
        }

        public SpecialOfferPopup OpenOfferZonePopupCentered(
            IPopupOffer targetPopupOffer)
        {
            var popup = LoadPopup(PopupType.OfferZoneCentered)
                .GetComponent<SpecialOfferPopup>();

            popup.SetCard(targetPopupOffer);

            return popup;
        }

        public MiniOfferPopup OpenMiniOfferPopup(IPopupOffer popupOffer)
        {
            var popup = LoadPopup(PopupType.MiniOffer,
                spawnTransform: miniOfferSpawnTransform).GetComponent<MiniOfferPopup>();

            popup.SetCard(popupOffer);

            return popup;
        }

        #endregion

        #region CooldownPopup

        public void OpenCooldownPopup(ICooldownTarget target, Chronometer chronometer)
        {
            // The cooldown popup is moved to the world position of cooldownSpawnTransform on every
            // open.
            PopupBase popup = LoadPopup(PopupType.CooldownPopup,
                spawnTransform: cooldownSpawnTransform);

            var cooldownPopup = popup.GetComponent<CooldownPopupBase>();

            cooldownPopup.SetCard(target, chronometer);
        }

        #endregion

        #region Reminder Popup

        public UpgradeReminderPopup OpenUpgradeReminder(List<UpgradeBase> upgradeBase)
        {
            var popup = LoadPopup(PopupType.ReminderMenu)
                .GetComponent<UpgradeReminderPopup>();

            popup.Set(upgradeBase);

            return popup;
        }

        #endregion

        #region SpecialOfferView

        public PopupBase OpenUpgradeOffer(UpgradeBase upgradeBase)
        {
            PopupBase popup = LoadPopup(PopupType.UpgradeOffer);

            var upgradeOffer = popup.GetComponent<UpgradeOfferPopup>();

            upgradeOffer.UpgradeBase = upgradeBase;

            return popup;
        }

        public SpecialOfferPopup OpenSpecialOfferPopup(
            IPopupOffer targetPopupOffer)
        {
            var popup = LoadPopup(PopupType.Offer)
                .GetComponent<SpecialOfferPopup>();

            popup.SetCard(targetPopupOffer);

            return popup;
        }

        #endregion

        #region Upgrade Popup

        public void OpenUpgradePopup()
        {
            // Opens the tabbed upgrade popup with an empty title.
            OpenUpgradePopupTabs();
        }
        
        public UpgradePopupMenuBase OpenUpgradePopupSingle(
            string title = "")
        {
            PopupBase popup = LoadPopup(PopupType.PopupUpgradeSingle);

            var upgradePopup = popup.GetComponent<UpgradePopupMenuBase>();
            
            // The three single-upgrade overloads differ only in what follows the title:
            // ResetUpgrades, or LoadUpgradeList with one type or with a given list.
            upgradePopup.Title = title;
            
            upgradePopup.ResetUpgrades();

            return upgradePopup;
        }
        
        public UpgradePopupMenuBase OpenUpgradePopupTabs(
            string title = "")
        {
            PopupBase popup = LoadPopup(PopupType.PopupUpgrade);

            var upgradePopup = popup.GetComponent<UpgradePopupMenuBase>();
            
            upgradePopup.Title = title;

            return upgradePopup;
        }

        public UpgradePopupMenuBase OpenUpgradePopupSingle(
            UpgradeType upgradeType, string title = "")
        {
            PopupBase popup = LoadPopup(PopupType.PopupUpgradeSingle);

            var upgradePopup = popup.GetComponent<UpgradePopupMenuBase>();
            
            upgradePopup.Title = title;

            upgradePopup.LoadUpgradeList(new List<UpgradeType> { upgradeType });

            return upgradePopup;
        }

        public UpgradePopupMenuBase OpenUpgradePopupSingle(
            List<UpgradeType> upgradeTypeList, string title = "")
        {
            PopupBase popup = LoadPopup(PopupType.PopupUpgradeSingle);

            var upgradePopup = popup.GetComponent<UpgradePopupMenuBase>();
            
            upgradePopup.Title = title;

            upgradePopup.LoadUpgradeList(upgradeTypeList);

            return upgradePopup;
        }

        #endregion

        #region LessonPopup

        public void OpenLessonPopup()
        {
        }

        public void CloseLessonPopup()
        {
        }

        #endregion

        public void OpenPopup()
        {
            NextPopup();
        }

        /// <summary>
        /// Nothing opens here. The entry waits for OpenPopup, or for a popup below High priority
        /// passing through LoadPopup.
        /// </summary>
        public void QueuePopup(PopupType popupType)
        {
            _popupQueue.Enqueue(popupType);
        }

        public void CloseAllPopups()
        {
            // Only popups that are open and not persistent close, and they close at once with
            // CloseImmediately.
            foreach (KeyValuePair<PopupType, PopupBase> popupBase in PopupDict)
            {
                if (popupBase.Value.IsOpen && !popupBase.Value.IsPersistent)
                {
                    popupBase.Value.CloseImmediately();
                }
            }
        }

        private PopupBase LoadPopup(PopupType popupType, Action onBuilt = null, Action onOpened = null,
            Action onClosed = null, Transform spawnTransform = null)
        {
            // The indexer throws KeyNotFoundException for a type with no prefab, or before
            // InitPopups has run.
            PopupBase popup = PopupDict[popupType];

            // Making it the last sibling draws it above the other popups under the same parent.
            popup.transform.SetAsLastSibling();

            // Both callbacks are overwritten on every load, so passing nothing clears the ones
            // from the previous request.
            popup.OnOpened = onOpened;
            popup.OnClosed = onClosed;

            // Without a spawnTransform, the popup stays wherever its last placement left it.
            if (spawnTransform != null) popup.transform.position = spawnTransform.position;

            // Below High priority, a waiting queue wins: this popup joins the end of the queue and
            // the next queued popup opens instead; onBuilt is not called.
            if (popup.Priority != PopupPriority.High)
            {
                // Example: with the queue holding [MiniOffer], a request for Offer makes it
                // [MiniOffer, Offer] and opens MiniOffer now, while Offer waits for a later
                // NextPopup.
                if (_popupQueue.Count == 0)
                {
                    popup.Open();
                    onBuilt?.Invoke();
                }
                else
                {
                    _popupQueue.Enqueue(popupType);
                    NextPopup();
                }

                return popup;
            }

            // High priority skips the queue and leaves it as it is.
            CloseAllPopups();

            popup.Open();

            onBuilt?.Invoke();

            return popup;
        }

        private void NextPopup()
        {
            if (_popupQueue.Count == 0)
            {
                return;
            }

            PopupType type = _popupQueue.Dequeue();

            // A locked offer is dropped from the queue, not put back. The recursion then tries the
            // next entry, and its depth is bounded by the queue length.
            if ((type == PopupType.OfferCentered ||
                 type == PopupType.OfferZoneCentered ||
                 type == PopupType.MiniOffer) &&
                 PopupDict[type].IsLocked)
            {
                LoadNextPopup?.Invoke();
            
                NextPopup();
            
                return;
            }
            
            // When there are no inactive upgrades, an UpgradeOffer entry is dropped and the call
            // returns without trying the next entry.
            if (type == PopupType.UpgradeOffer &&
                GameManager.UpgradeManager.GetInActiveUpgrades().Count == 0)
            {
                return;
            }

            

            // This opens the popup directly. It does not move it to the front or check priority,
            // and it keeps the callbacks from its last LoadPopup.
            PopupDict[type].Open();
        }
    }
}
