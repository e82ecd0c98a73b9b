/*
 * A cosmetic store screen for accessories and costumes: it opens and closes the screen, shows the
 * picked item's details, and unlocks, buys or equips that item. Tabs and item buttons report
 * picks. Each pick sets _currentCosmetic and runs a FireOnItemSelect overload, which fills the
 * text fields and decides which of the buy, rewarded, free, select and selected buttons show. Each
 * shared action button runs both an accessory and a costume handler, and each handler returns
 * unless _currentCosmetic has its type, so only one acts per click. Unlocks and selections change
 * item data in memory, then SaveScore writes every listed item and the worn pair. Start fills the
 * tabs, binds item buttons and closes the store once, before any open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Helpers;
using _IxneNia.Scripts.Managers;
using Cinemachine;
using DG.Tweening;
using IxneNia.GenericSystems.EconomySystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.StoreSystem
{
    /// <summary>
    /// Passed to the ad manager as the reward receiver. OnReward then decides what to grant from
    /// whatever _currentCosmetic holds when the ad ends.
    /// </summary>
    public class StoreUIManager : MonoBehaviour, IMarkerObject, IAdReward
    {
        /// <summary>
        /// Set by CloseStoreInit during Start so the startup close runs only once.
        /// </summary>
        public bool IsInit { get; private set; }
        [SerializeField] private CameraManager cameraManager;
        [SerializeField] private UIManager uiManager;
        [SerializeField] private LevelManager levelManager;
        [SerializeField] private ResourceContainer resourceContainer;
        
        
        /// <summary>
        /// Each tab holds one headline item plus a list of item buttons. AccessoryButtons and
        /// CostumeButtons flatten those lists again on every read.
        /// </summary>
        [SerializeField] private List<StoreTabAccessory> storeTabAccessoryList;
        [SerializeField] private List<StoreTabCostume> storeTabCostumeList;

        [SerializeField] private TextMeshProUGUI descriptionText;
        [SerializeField] private TextMeshProUGUI titleText;
        [SerializeField] private TextMeshProUGUI costText;

        
        /// <summary>
        /// These five action buttons are shared by both cosmetic kinds. OnEnable wires each one to
        /// an accessory handler and a costume handler.
        /// </summary>
        [SerializeField] private Button rewardedButton;
        [SerializeField] private Button buyButton;
        [SerializeField] private Button selectButton;
        [SerializeField] private Button selectedButton;
        [SerializeField] private Button freeButton;

        [SerializeField] private Transform podiumCameraTransform;
        /// <summary>
        /// Toggled off and then on at each open and close, which makes Unity run their OnDisable
        /// and OnEnable again.
        /// </summary>
        [SerializeField] private List<GameObject> storeObjectList;
        [SerializeField] private Button openButton;
        [SerializeField] private Button closeButton;

        /// <summary>
        /// The item that buy, free, select and the ad callbacks act on. Tab picks and item button
        /// clicks set it. It is null until the first pick, and then every action button handler
        /// returns without effect.
        /// </summary>
        private CosmeticData _currentCosmetic;
        private Vector3 _playerCameraPosition;
        
        public int InstanceID { get; private set; }

        /// <summary>
        /// Looked up through GameManager on each access instead of being cached.
        /// </summary>
        private AdManager AdsManager => GameManager.Instance.AdManager;
        /// <summary>
        /// Deferred LINQ queries: each enumeration walks the tabs' current button lists again, so
        /// later changes to a tab's list show up here.
        /// </summary>
        private IEnumerable<StoreItemButtonAccessory> AccessoryButtons => storeTabAccessoryList.SelectMany(x => x.GetItemButtonList());
        private IEnumerable<StoreItemButtonCostume> CostumeButtons => storeTabCostumeList.SelectMany(x => x.GetItemButtonList());

        public event UnityAction OnChange;
        /// <summary>
        /// Raised with the picked item and whether it is an accessory.
        /// </summary>
        public event UnityAction<CosmeticData, bool> OnSelect;
        public event UnityAction OnStoreOpen;
        public event UnityAction OnStoreClose;
        public event UnityAction OnStoreCloseWithChanges;
        public event UnityAction<CosmeticData> OnCosmeticPurchased;

        public bool StoreIsOpen { get; private set; }

        /// <summary>
        /// The earliest Time.time at which OpenStore may run again. CloseStore sets it one second
        /// ahead. For example, a close at 12.0 gives 13.0, so an open at 12.5 is ignored and an
        /// open at 13.0 goes through. Because Start closes the store, opens in the first second
        /// after startup are ignored.
        /// </summary>
        private float _storeOpenTime;
        /// <summary>
        /// Becomes true on a purchase, a free unlock or a selection. OpenStore resets it, and
        /// CloseStore reads it to decide whether OnStoreCloseWithChanges fires. CloseStore does not
        /// clear it.
        /// </summary>
        private bool _isCurrentChange;

        /// <summary>
        /// Every AddListener and += here has a matching removal in OnDisable, so re-enabling does
        /// not stack duplicate handlers. Item buttons are bound in Start with anonymous delegates
        /// and are not part of this pairing.
        /// </summary>
        private void OnEnable()
        {
            openButton.onClick.AddListener(OpenStore);
            closeButton.onClick.AddListener(CloseStore);

            // Both listeners run on each click, in the order they were added. The type check at
            // the top of each one leaves only the matching handler doing anything.
            rewardedButton.onClick.AddListener(RewardedSelectedAccessory);
            rewardedButton.onClick.AddListener(RewardedSelectedCostume);
            buyButton.onClick.AddListener(BuySelectedAccessory);
            buyButton.onClick.AddListener(BuySelectedCostume);
            freeButton.onClick.AddListener(FreeGetSelectedAccessory);
            freeButton.onClick.AddListener(FreeGetSelectedCostume);
            selectButton.onClick.AddListener(SelectAccessory);
            selectButton.onClick.AddListener(SelectCostume);
            // A click on the selected button runs selection again for the item already worn, which
            // re-marks it and saves again.
            selectedButton.onClick.AddListener(SelectAccessory);
            selectedButton.onClick.AddListener(SelectCostume);

            // Tab picks arrive through each tab's OnSelect event and land in
            // HandleAccessoryTabSelect or HandleCostumeTabSelect.
            foreach (var tab in storeTabAccessoryList)
            {
                tab.OnSelect += HandleAccessoryTabSelect;
            }

            foreach (var tab in storeTabCostumeList)
            {
                tab.OnSelect += HandleCostumeTabSelect;
            }
        }

        private void OnDisable()
        {
            openButton.onClick.RemoveListener(OpenStore);
            closeButton.onClick.RemoveListener(CloseStore);

            rewardedButton.onClick.RemoveListener(RewardedSelectedAccessory);
            rewardedButton.onClick.RemoveListener(RewardedSelectedCostume);
            buyButton.onClick.RemoveListener(BuySelectedAccessory);
            buyButton.onClick.RemoveListener(BuySelectedCostume);
            freeButton.onClick.RemoveListener(FreeGetSelectedAccessory);
            freeButton.onClick.RemoveListener(FreeGetSelectedCostume);
            selectButton.onClick.RemoveListener(SelectAccessory);
            selectButton.onClick.RemoveListener(SelectCostume);
            selectedButton.onClick.RemoveListener(SelectAccessory);
            selectedButton.onClick.RemoveListener(SelectCostume);

            foreach (var tab in storeTabAccessoryList)
            {
                tab.OnSelect -= HandleAccessoryTabSelect;
            }

            foreach (var tab in storeTabCostumeList)
            {
                tab.OnSelect -= HandleCostumeTabSelect;
            }
        }

        private void OpenStore()
        {
            // Ignores opens inside the one-second window after a close; see _storeOpenTime.
            if (_storeOpenTime > Time.time)
                return;

            AnalyticsManager.LogMainShopOpen();
            
            // The off/on toggle re-triggers these objects' enable logic on every open.
            foreach (var store in storeObjectList)
            {
                store.SetActive(false);
                store.SetActive(true);
            }
            StoreIsOpen = true;

            OnStoreOpen?.Invoke();
            
            uiManager.HideInGameUI();


            // The camera position is recorded before any tab is opened.
            _playerCameraPosition = cameraManager.MainCamera.transform.position;
            
            openButton.gameObject.SetActive(false);
            closeButton.gameObject.SetActive(true);
          
            
            // Simulates a click on the first tab whose headline item is the worn accessory, so the
            // store opens on it. If no tab matches, this loop opens nothing.
            foreach (var tab in storeTabAccessoryList)
            {
                if (CosmeticManager.Instance.GetCurrentAccessoryData().InstanceID == tab.StoreItemListAccessory.ContainedItemData.InstanceID)
                {
                    tab.TabButton.onClick.Invoke();
                    break;
                }
            }
            
            // Runs after the accessory loop, so a matching costume tab is the last one clicked.
            foreach (var tab in storeTabCostumeList)
            {
                if (CosmeticManager.Instance.GetCurrentCostumeData().InstanceID == tab.StoreItemListCostume.ContainedItemData.InstanceID)
                {
                    tab.TabButton.onClick.Invoke();
                    break;
                }
            }

            // Reset last, so only actions taken after opening count as changes for this session.
            _isCurrentChange = false;
        }

        /// <summary>
        /// Runs for user closes and once at startup through CloseStoreInit, so the startup close
        /// also logs the close analytics event and raises OnStoreClose.
        /// </summary>
        private void CloseStore()
        {
            // Starts the one-second reopen cooldown checked in OpenStore.
            _storeOpenTime = Time.time + 1.0f;
            AnalyticsManager.LogMainShopClose();
            
            foreach (var store in storeObjectList)
            {
                store.SetActive(false);
                store.SetActive(true);
            }
            
            StoreIsOpen = false;
            
            OnStoreClose?.Invoke();
            
            // Fires only if something was bought, unlocked or selected since the last OpenStore.
            if(_isCurrentChange)
                OnStoreCloseWithChanges?.Invoke();
            
            uiManager.ShowInGameUI();

            // Puts the open/close buttons and the tab buttons into their closed state.
            CloseButtons();
        }

        private void CloseStoreInit()
        {
            // Only the first call closes the store; later calls do nothing.
            if (IsInit == false)
            {
                IsInit = true;
                CloseStore();
            }
        }

        /// <summary>
        /// Fills the tabs from the cosmetic catalogue, binds their item buttons, and starts closed.
        /// </summary>
        private void Start()
        {
            foreach (var tab in storeTabAccessoryList)
            {
                // The tab is initialized from the cosmetic resource before its button list is
                // read. Binding covers the list as it stands at this point, so buttons added to it
                // later get no click handler from here.
                tab.Initialize(resourceContainer.CosmeticResource);
                tab.GetItemButtonList().ForEach(BindAccessoryItemButton);
            }

            foreach (var tab in storeTabCostumeList)
            {
                tab.Initialize(resourceContainer.CosmeticResource);
                tab.GetItemButtonList().ForEach(BindCostumeItemButton);
            }

            // Called last so the tabs are filled before CloseStore disables their buttons.
            CloseStoreInit();
        }

        private void CheckAds()
        {
            // If ads are ready now, applies the ad-ready button state at once; otherwise it waits
            // for the ad manager's init-completed event.
            if (AdsManager.InitCompleted)
            {
                OpenAccessIfAdsInit();
            }
            else
            {
                RegisterAdsInit();
            }
        }

        /// <summary>
        /// Hides the buy button and shows the rewarded button. Each item button is enabled only when
        /// its item is already unlocked.
        /// </summary>
        private void OpenAccessIfAdsInit()
        {
            buyButton.gameObject.SetActive(false);

            rewardedButton.gameObject.SetActive(true);

            foreach (var button in AccessoryButtons)
            {
                button.OpenItemsButton.interactable = button.ContainedItemData.IsUnlocked == true;
            }
            
            foreach (var button in CostumeButtons)
            {
                button.OpenItemsButton.interactable = button.ContainedItemData.IsUnlocked == true;
            }
        }

        private void RegisterAdsInit()
        {
            // Subscribes OpenAccessIfAdsInit, so the ad-ready state is applied whenever the ad
            // manager raises OnInitCompleted.
            AdsManager.OnInitCompleted += OpenAccessIfAdsInit;
        }

        /// <summary>
        /// Disables buy, rewarded and all item buttons regardless of unlock state.
        /// </summary>
        private void CloseAccessIfAdsInit()
        {
            buyButton.gameObject.SetActive(false);
            rewardedButton.gameObject.SetActive(false);
            
            foreach (var button in AccessoryButtons)
            {
                button.OpenItemsButton.interactable = false;
            }
            
            foreach (var button in CostumeButtons)
            {
                button.OpenItemsButton.interactable = false;
            }
        }

        /// <summary>
        /// Fills the detail panel and decides which action buttons show for a general cosmetic. Any
        /// locked item makes the rewarded button interactable and an unlocked one not. A locked
        /// item also sets costumeHasAd, which keeps the free button hidden in both branches below.
        /// </summary>
        private void FireOnItemSelect(StoreItemButtonBase storeItemButtonBase, CosmeticData cosmeticData)
        {
            // The description and title come from the passed data. The lock and selection checks
            // below read the button's ContainedItemData instead.
            descriptionText.text = cosmeticData.SelectDescriptionText;
            titleText.text = cosmeticData.SelectTitleText;

            var costumeHasAd = false;

            if (!storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                costumeHasAd = true;
                rewardedButton.interactable = true;
            }

            // Unlocked items show a fixed label in place of the price.
            if (storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                costText.text = "UNLOCKED!";
                rewardedButton.interactable = false;
            }
            else
            {
                costText.text = storeItemButtonBase.ContainedItemData.CostString;
            }

            
            // Only the shared currency image changes here. Any other StoreType leaves whatever
            // icon the previous pick set.
            if (cosmeticData.StoreType == EStoreType.Soft)
            {
                resourceContainer.currencyImage.sprite = uiManager.resourceContainer.GetCurrencyIcon();
            }
            else if (cosmeticData.StoreType == EStoreType.Premium)
            {
                resourceContainer.currencyImage.sprite = uiManager.resourceContainer.GetPremiumCurrencyIcon();
            }

            // The free-button rule depends on whether in-app purchase is enabled for the player.
            var timewillArriveSummon = PlayerInformationContainer.Instance.InAppPurchaseEnabled == true;
            var videoAdsHasInit = AdsManager.InitCompleted == true;

            // The free button can only show when ads are initialized and the current level's
            // option flag is on; otherwise it is hidden.
            if (videoAdsHasInit && levelManager.CurrentLevel.improvedOptions.getEnabled)
            {
                if (timewillArriveSummon)
                {
                    freeButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == false && costumeHasAd == false && FreeSkinRules.IsFreeAccessoryAvailable() == true);
                }
                else
                {
                    freeButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == false && costumeHasAd == false && PlayerInformationContainer.Instance.ThreeSkinsUnlocked == false);
                }
            }
            else
            {
                freeButton.gameObject.SetActive(false);
            }

            // Select shows for an owned item that is not worn, and selected shows for the worn
            // one. A locked item shows neither. For example, IsUnlocked true with IsSelected false
            // shows only select.
            selectButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == false);
            selectedButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == true);
            
            // The bool is true when the runtime type of the data is AccessoryData.
            OnSelect?.Invoke(cosmeticData, cosmeticData is AccessoryData);
        }

        /// <summary>
        /// This overload is the accessory version. Any locked accessory sets accessoryHasAd, which
        /// keeps the free button hidden for it, so accessories are unlocked by ad or purchase.
        /// </summary>
        private void FireOnItemSelect(StoreItemButtonBase storeItemButtonBase,  AccessoryData accessoryData)
        {
            descriptionText.text = accessoryData.SelectDescriptionText;
            titleText.text = accessoryData.SelectTitleText;

            var accessoryHasAd = false;

            if (!storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                accessoryHasAd = true;
                rewardedButton.interactable = true;
            }

            if (storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                costText.text = "UNLOCKED!";
                rewardedButton.interactable = false;
            }
            else
            {
                costText.text = storeItemButtonBase.ContainedItemData.CostString;
            }

            if (accessoryData.StoreType == EStoreType.Soft)
            {
                resourceContainer.currencyImage.sprite = uiManager.resourceContainer.GetCurrencyIcon();
            }
            else if(accessoryData.StoreType == EStoreType.Premium)
            {
                resourceContainer.currencyImage.sprite = uiManager.resourceContainer.GetPremiumCurrencyIcon();
            }

            
            // Same inputs as the general overload. The branch below also hides the free button
            // outright for an unlocked accessory.
            var timewillArriveSummon = PlayerInformationContainer.Instance.InAppPurchaseEnabled == true;
            var videoAdsHasInit = AdsManager.InitCompleted == true;

            if (videoAdsHasInit && levelManager.CurrentLevel.improvedOptions.getEnabled)
            {
                if (!storeItemButtonBase.ContainedItemData.IsUnlocked)
                {
                    if (timewillArriveSummon)
                    {
                        // Beyond the ad flag, this path also needs the free-accessory rule and
                        // ThreeSkinsUnlocked to be false.
                        freeButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == false && accessoryHasAd == false && FreeSkinRules.IsFreeAccessoryAvailable() == true && PlayerInformationContainer.Instance.ThreeSkinsUnlocked == false);
                    }
                    else
                    {
                        // Without player-level in-app purchase, this reads the flag from the info
                        // returned by GetAccessoryWithVideoInfo.
                        freeButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == false && accessoryHasAd == false && PlayerInformationContainer.Instance.GetAccessoryWithVideoInfo().InAppPurchaseEnabled == false);
                    }
                }
                else
                {
                    freeButton.gameObject.SetActive(false);
                }
            }
            else
            {
                freeButton.gameObject.SetActive(false);
            }

            selectButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == false);
            selectedButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == true);
            
            // Raises OnSelect directly with true. SelectAccessory also raises it before calling
            // here, so one select click raises OnSelect twice.
            OnSelect?.Invoke(accessoryData, true);
        }

        /// <summary>
        /// Unlike the other two overloads, no ad flag blocks the free button here, so a locked
        /// costume can show it when the free-costume rule allows.
        /// </summary>
        private void FireOnItemSelect(StoreItemButtonBase storeItemButtonBase,  CostumeData costumeData)
        {
            descriptionText.text = costumeData.SelectDescriptionText;
            titleText.text = costumeData.SelectTitleText;

            // A locked costume makes the rewarded button clickable, and the next check turns it
            // off again for an unlocked one.
            if (!storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                rewardedButton.interactable = true;
            }

            if (storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                costText.text = "UNLOCKED!";
                rewardedButton.interactable = false;
            }
            else
            {
                costText.text = storeItemButtonBase.ContainedItemData.CostString;
            }

            
            if (costumeData.StoreType == EStoreType.Soft)
            {
                resourceContainer.currencyImage.sprite = uiManager.resourceContainer.GetCurrencyIcon();
            }
            else if(costumeData.StoreType == EStoreType.Premium)
            {
                resourceContainer.currencyImage.sprite = uiManager.resourceContainer.GetPremiumCurrencyIcon();
            }

            // With in-app purchase on, a locked costume needs both ThreeSkinsUnlocked false and
            // IsFreeCostumeAvailable true. For example, if ThreeSkinsUnlocked is true the free
            // button hides. With in-app purchase off, only IsFreeCostumeAvailable decides.
            var timewillArriveSummon = PlayerInformationContainer.Instance.InAppPurchaseEnabled;
            var videoAdsHasInit = AdsManager.InitCompleted;
            
            if (videoAdsHasInit && levelManager.CurrentLevel.improvedOptions.getEnabled)
            {
                if (!storeItemButtonBase.ContainedItemData.IsUnlocked)
                {
                    if (timewillArriveSummon)
                    {
                        freeButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == false && PlayerInformationContainer.Instance.ThreeSkinsUnlocked == false && FreeSkinRules.IsFreeCostumeAvailable() == true);
                    }
                    else
                    {
                        freeButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == false && FreeSkinRules.IsFreeCostumeAvailable() == true);
                    }
                }
                else
                {
                    freeButton.gameObject.SetActive(false);
                }
            }
            else
            {
                freeButton.gameObject.SetActive(false);
            }
            
            // Same select/selected rule as the other overloads.
            selectButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == false);
            selectedButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == true);
            
            // False marks the item as a costume for OnSelect listeners.
            OnSelect?.Invoke(costumeData, false);
        }

        /// <summary>
        /// The shared rewarded button runs this and RewardedSelectedCostume. This one acts only for
        /// accessories. The ad's outcome comes back through the IAdReward members below, which
        /// read _currentCosmetic when the ad ends.
        /// </summary>
        private void RewardedSelectedAccessory()
        {
            if (!(_currentCosmetic is AccessoryData))
                return;

            AnalyticsManager.LogShopVideo(false, EOtherInformationsAboutRewardedAds.DirectlyBySkin, _currentCosmetic.InstanceID.ToString());
            // The grant happens later, in OnReward, and reads _currentCosmetic then. If the player
            // picks another item before the ad ends, the newly picked item is the one granted.
            AdsManager.RewardAd(this);
        }
        
        /// <summary>
        /// Costume counterpart of RewardedSelectedAccessory; the two share the same analytics call
        /// and ad request.
        /// </summary>
        private void RewardedSelectedCostume()
        {
            if (!(_currentCosmetic is CostumeData))
                return;

            AnalyticsManager.LogShopVideo(false, EOtherInformationsAboutRewardedAds.DirectlyBySkin, _currentCosmetic.InstanceID.ToString());
            AdsManager.RewardAd(this);
        }

        /// <summary>
        /// On ad completion the item is unlocked through FreeGetSelectedAccessory, so the ad pays
        /// for it and no currency is spent. The rewarded button is disabled afterward.
        /// </summary>
        private void RewardedSuccessAccessory()
        {
            AnalyticsManager.LogShopVideo(true, EOtherInformationsAboutRewardedAds.DirectlyBySkin, _currentCosmetic.InstanceID.ToString());
            
            FreeGetSelectedAccessory();
        
            // The item is now unlocked, so the rewarded button stays off until a pick of a locked
            // item turns it back on in FireOnItemSelect.
            rewardedButton.interactable = false;
        }
        
        private void RewardedSuccessCostume()
        {
            AnalyticsManager.LogShopVideo(true, EOtherInformationsAboutRewardedAds.DirectlyBySkin, _currentCosmetic.InstanceID.ToString());
            
            FreeGetSelectedCostume();
        
            // Same as the accessory path: the button stays off until a locked item is picked.
            rewardedButton.interactable = false;
        }

        public void OnReward()
        {
            // Any cosmetic that is not an AccessoryData takes the costume path.
            // FreeGetSelectedCostume then grants only if it is a CostumeData.
            if (_currentCosmetic is AccessoryData) RewardedSuccessAccessory();
            else RewardedSuccessCostume();
        }

        /// <summary>
        /// A failed or skipped ad leaves the item locked and changes no state.
        /// </summary>
        public void OnRewardFailed()
        {
        }

        public void OnRewardSkipped()
        {
        }

        /// <summary>
        /// A fixed identifier that the ad manager receives for this reward.
        /// </summary>
        public string GetRewardName()
        {
            return "store_skin";
        }

        /// <summary>
        /// One item is granted per completed ad.
        /// </summary>
        public float GetRewardAmount()
        {
            return 1;
        }

        /// <summary>
        /// Buys the current accessory with the currency matching its store type; the economy spends
        /// only when the balance covers the cost. A refused purchase only logs and changes nothing;
        /// an owned accessory is not bought again.
        /// </summary>
        private void BuySelectedAccessory()
        {
            var selectedItemData = _currentCosmetic as AccessoryData;

            if (selectedItemData == null || selectedItemData.IsUnlocked)
                return;
            
            // The price is stored as text and parsed with int.Parse. The unlock check above runs
            // first, so the unlocked label never reaches the parse.
            var cost = selectedItemData.CostString;

            // A StoreType other than Premium or Soft does nothing.
            if (selectedItemData.StoreType == EStoreType.Premium)
            {
                if (EconomyManager.Instance.TrySpendPremiumCurrency(int.Parse(cost)))
                {
                    AnalyticsManager.LogShopCurrentStorePurchase(true, EOtherInformationsAboutStorePurchase.AccessorySkin, $"Skin_{selectedItemData.InstanceID}");
                    AudioManager.Instance.PlayMoneySpendSfx();
                    
                    // The label replaces the price in the item data as well, so the numeric price
                    // is not kept after purchase.
                    cost = "UNLOCKED!";
                    selectedItemData.CostString = cost;
                    selectedItemData.IsUnlocked = true;
                    
                    
                    costText.text = cost;
                    
                    
                    // Marks the session as changed so closing the store raises
                    // OnStoreCloseWithChanges.
                    _isCurrentChange = true;

                    // SaveScore writes the unlock for every listed item. It also re-applies
                    // whichever items are marked selected as the worn ones.
                    SaveScore();

                    OnCosmeticPurchased?.Invoke(selectedItemData);
                }
                else
                {
                    // A refused spend only logs the failure. The item stays locked and the panel
                    // is unchanged.
                    AnalyticsManager.LogShopCurrentStorePurchaseFailure(false, EOtherInformationsAboutStorePurchase.AccessorySkin, $"Skin_{selectedItemData.InstanceID}", EOtherInformationsAboutStorePurchaseFailure.DoesStorePurchaseAllowedFalse);
                }
            }
            else if (selectedItemData.StoreType == EStoreType.Soft)
            {
                if (EconomyManager.Instance.TrySpendSoftCurrency(int.Parse(cost)))
                {
                    AnalyticsManager.LogShopCurrentStorePurchase(true, EOtherInformationsAboutStorePurchase.AccessorySkin, $"Skin_{selectedItemData.InstanceID}");
                    AudioManager.Instance.PlayMoneySpendSfx();
                    
                    cost = "UNLOCKED!";
                    selectedItemData.CostString = cost;
                    selectedItemData.IsUnlocked = true;
                    
                    
                    costText.text = cost;
                    
                    
                    _isCurrentChange = true;

                    SaveScore();

                    OnCosmeticPurchased?.Invoke(selectedItemData);
                }
                else
                {
                    AnalyticsManager.LogShopCurrentStorePurchaseFailure(false, EOtherInformationsAboutStorePurchase.AccessorySkin, $"Skin_{selectedItemData.InstanceID}", EOtherInformationsAboutStorePurchaseFailure.DoesStorePurchaseAllowedFalse);
                }
            }
        }
        
        /// <summary>
        /// Costume counterpart of BuySelectedAccessory. It follows the same steps and differs only
        /// in the analytics category.
        /// </summary>
        private void BuySelectedCostume()
        {
            var selectedItemData = _currentCosmetic as CostumeData;

            if (selectedItemData == null || selectedItemData.IsUnlocked)
                return;
            
            var cost = selectedItemData.CostString;

            if (selectedItemData.StoreType == EStoreType.Premium)
            {
                if (EconomyManager.Instance.TrySpendPremiumCurrency(int.Parse(cost)))
                {
                    AnalyticsManager.LogShopCurrentStorePurchase(true, EOtherInformationsAboutStorePurchase.CostumeSkin, $"Skin_{selectedItemData.InstanceID}");
                    AudioManager.Instance.PlayMoneySpendSfx();
                    
                    cost = "UNLOCKED!";
                    selectedItemData.CostString = cost;
                    selectedItemData.IsUnlocked = true;
                    
                    
                    costText.text = cost;
                    
                    
                    _isCurrentChange = true;

                    SaveScore();

                    OnCosmeticPurchased?.Invoke(selectedItemData);
                }
                else
                {
                    AnalyticsManager.LogShopCurrentStorePurchaseFailure(false, EOtherInformationsAboutStorePurchase.CostumeSkin, $"Skin_{selectedItemData.InstanceID}", EOtherInformationsAboutStorePurchaseFailure.DoesStorePurchaseAllowedFalse);
                }
            }
            else if (selectedItemData.StoreType == EStoreType.Soft)
            {
                if (EconomyManager.Instance.TrySpendSoftCurrency(int.Parse(cost)))
                {
                    AnalyticsManager.LogShopCurrentStorePurchase(true, EOtherInformationsAboutStorePurchase.CostumeSkin, $"Skin_{selectedItemData.InstanceID}");
                    AudioManager.Instance.PlayMoneySpendSfx();
                    
                    cost = "UNLOCKED!";
                    selectedItemData.CostString = cost;
                    selectedItemData.IsUnlocked = true;
                    
                    
                    costText.text = cost;
                    
                    
                    _isCurrentChange = true;

                    SaveScore();

                    OnCosmeticPurchased?.Invoke(selectedItemData);
                }
                else
                {
                    AnalyticsManager.LogShopCurrentStorePurchaseFailure(false, EOtherInformationsAboutStorePurchase.CostumeSkin, $"Skin_{selectedItemData.InstanceID}", EOtherInformationsAboutStorePurchaseFailure.DoesStorePurchaseAllowedFalse);
                }
            }
        }
        
        /// <summary>
        /// Unlocks without spending currency. The free button and a completed rewarded ad both lead
        /// here. There is no IsUnlocked check, so an owned item is unlocked, saved and logged
        /// again.
        /// </summary>
        private void FreeGetSelectedAccessory()
        {
            var selectedItemData = _currentCosmetic as AccessoryData;

            if (selectedItemData == null)
                return;
        
            // The stored cost becomes "0", while the panel shows the unlocked label. A purchase
            // stores the label in both places instead.
            selectedItemData.CostString = "0";
            selectedItemData.IsUnlocked = true;
        
            costText.text = "UNLOCKED!";
            
            _isCurrentChange = true;
        
            SaveScore();

            OnCosmeticPurchased?.Invoke(selectedItemData);
            AnalyticsManager.LogGivenRewards(1, EGivenRewardTypes.Skins, EGivenRewardOthers.BySkinSelection, $"Skin_{selectedItemData.InstanceID}", false);
        }
        
        /// <summary>
        /// Costume counterpart of FreeGetSelectedAccessory, with the same stored cost, label, save
        /// and logging.
        /// </summary>
        private void FreeGetSelectedCostume()
        {
            var selectedItemData = _currentCosmetic as CostumeData;

            if (selectedItemData == null)
                return;
        
            selectedItemData.CostString = "0";
            selectedItemData.IsUnlocked = true;
        
            costText.text = "UNLOCKED!";
            
            _isCurrentChange = true;
        
            SaveScore();

            OnCosmeticPurchased?.Invoke(selectedItemData);
            AnalyticsManager.LogGivenRewards(1, EGivenRewardTypes.Skins, EGivenRewardOthers.BySkinSelection, $"Skin_{selectedItemData.InstanceID}", false);
        }

        /// <summary>
        /// Marks only the current accessory as selected and clears every costume. At most one
        /// cosmetic across both lists is selected afterward. SaveScore then wears the selected
        /// accessory and saves it; the worn costume stays as saved.
        /// </summary>
        private void SelectAccessory()
        {
            var selectedItemData = _currentCosmetic as AccessoryData;

            if (selectedItemData == null)
                return;
            
            // Compares by InstanceID, so every accessory button holding that ID is marked, and all
            // others are cleared.
            foreach (var button in AccessoryButtons) 
            {
                if (selectedItemData.InstanceID == button.ContainedItemData.InstanceID)
                {
                    button.ContainedItemData.IsSelected = true;
                }
                else
                {
                    button.ContainedItemData.IsSelected = false;
                }
            }
            
            foreach (var button in CostumeButtons)
            {
                button.ContainedItemData.IsSelected = false;
            }
            
            // OnSelect fires here and again inside FireOnItemSelect below.
            OnSelect?.Invoke(selectedItemData, true);
            
            // Finds the button holding this exact data object and refreshes the panel, so select
            // gives way to selected. First throws InvalidOperationException if no accessory button
            // holds it.
            FireOnItemSelect(AccessoryButtons.First(x => x.ContainedItemData == selectedItemData), selectedItemData);

            _isCurrentChange = true;

            SaveScore();
        }
        
        /// <summary>
        /// Mirror of SelectAccessory: it clears every accessory and marks only the current costume.
        /// Since no accessory is left selected, SaveScore changes no worn accessory, and the saved
        /// one stays.
        /// </summary>
        private void SelectCostume()
        {
            var selectedItemData = _currentCosmetic as CostumeData;

            if (selectedItemData == null)
                return;
            
            foreach (var button in AccessoryButtons)
            {
                button.ContainedItemData.IsSelected = false;
            }
            
            foreach (var button in CostumeButtons)
            {
                if (selectedItemData.InstanceID == button.ContainedItemData.InstanceID)
                {
                    button.ContainedItemData.IsSelected = true;
                }
                else
                {
                    button.ContainedItemData.IsSelected = false;
                }
            }
            
            OnSelect?.Invoke(selectedItemData, false);
            
            // Same refresh as in SelectAccessory. First throws if no costume button holds this
            // object.
            FireOnItemSelect(CostumeButtons.First(x => x.ContainedItemData == selectedItemData), selectedItemData);
            
            _isCurrentChange = true;

            SaveScore();
        }

        /// <summary>
        /// Writes the in-memory state of every listed item to the cosmetic save. The selected
        /// accessory and costume become the worn ones. If several are marked selected, the last one
        /// in list order wins. If none is, the worn one stays as saved.
        /// </summary>
        private void SaveScore()
        {
            // Items are visited in tab order and then button order, which decides which one wins
            // when several are marked selected.
            foreach (var button in AccessoryButtons)
            {
                if (button.ContainedItemData.IsSelected == true)
                {
                    CosmeticManager.Instance.ChangeCurrentAccessory(button.ContainedItemData.Name);
                }

                // Unlock data is saved for every item, selected or not.
                button.ContainedItemData.SaveUnLockDatas();
            }

            foreach (var button in CostumeButtons)
            {
                if (button.ContainedItemData.IsSelected == true)
                {
                    CosmeticManager.Instance.ChangeCurrentCostume(button.ContainedItemData.Name);
                }

                button.ContainedItemData.SaveUnLockDatas();
            }
        }

        /// <summary>
        /// Removes every runtime listener on tab and item buttons, including the delegates bound in
        /// Start. After this, item clicks do nothing until they are bound again.
        /// </summary>
        private void ClearButtonListeners()
        {
            foreach (var tab in storeTabAccessoryList)
            {
                tab.TabButton.onClick.RemoveAllListeners();
                tab.GetItemButtonList().ForEach(x => x.OpenItemsButton.onClick.RemoveAllListeners());
            }
            
            foreach (var tab in storeTabCostumeList)
            {
                tab.TabButton.onClick.RemoveAllListeners();
                tab.GetItemButtonList().ForEach(x => x.OpenItemsButton.onClick.RemoveAllListeners());
            }
        }

        /// <summary>
        /// Swaps the open/close buttons to their closed state and makes every tab button and
        /// headline item button non-interactable.
        /// </summary>
        private void CloseButtons()
        {
            openButton.gameObject.SetActive(true);
            closeButton.gameObject.SetActive(false);

            foreach (var tab in storeTabAccessoryList)
            {
                tab.TabButton.interactable = false;
                tab.StoreItemListAccessory.OpenItemsButton.interactable = false;
            }

            foreach (var tab in storeTabCostumeList)
            {
                tab.TabButton.interactable = false;
                tab.StoreItemListCostume.OpenItemsButton.interactable = false;
            }
        }

        /// <summary>
        /// Forwards to OnChange with no arguments.
        /// </summary>
        private void FireOnChange()
        {
            OnChange?.Invoke();
        }

        /// <summary>
        /// Has an (object, EventArgs) handler signature, ignores both arguments and raises
        /// OnChange.
        /// </summary>
        private void HandleChange(object sender, EventArgs args)
        {
            OnChange?.Invoke();
        }
        
        /// <summary>
        /// Identical to HandleChange; it only gives a second event source its own handler.
        /// </summary>
        private void HandleOtherChange(object sender, EventArgs args)
        {
            OnChange?.Invoke();
        }
        
        /// <summary>
        /// A tab pick shows the tab's item, refreshes the action buttons for it and makes it
        /// current.
        /// </summary>
        private void HandleAccessoryTabSelect(StoreTabAccessory tab)
        {
            // FireOnItemSelect below rewrites these texts, and for unlocked items the cost label
            // too.
            descriptionText.text = tab.StoreItemListAccessory.ContainedItemData.SelectDescriptionText;
            titleText.text = tab.StoreItemListAccessory.ContainedItemData.SelectTitleText;
        
            costText.text = tab.StoreItemListAccessory.ContainedItemData.CostString;
        
            // Set before FireOnItemSelect, so the action buttons then act on the tab's headline
            // item.
            _currentCosmetic = tab.StoreItemListAccessory.ContainedItemData;
            FireOnItemSelect(tab.StoreItemListAccessory, tab.StoreItemListAccessory.ContainedItemData as AccessoryData);

            // Picking an accessory tab closes every costume tab, and HandleCostumeTabSelect does
            // the reverse.
            storeTabCostumeList.ForEach(x => x.CloseTab());
        }
        
        private void BindAccessoryItemButton(StoreItemButtonAccessory itemButton)
        {
            // The delegate captures itemButton, so each button reports its own item. It sets
            // _currentCosmetic after FireOnItemSelect, which is the reverse of the tab handlers.
            // FireOnItemSelect reads only its arguments, so the result is the same.
            itemButton.OpenItemsButton.onClick.AddListener(delegate
            {
                FireOnItemSelect(itemButton, itemButton.ContainedItemData as AccessoryData);
    
                _currentCosmetic = itemButton.ContainedItemData;
            });
        }
        
        private void HandleCostumeTabSelect(StoreTabCostume tab)
        {
            descriptionText.text = tab.StoreItemListCostume.ContainedItemData.SelectDescriptionText;
            titleText.text = tab.StoreItemListCostume.ContainedItemData.SelectTitleText;
        
            costText.text = tab.StoreItemListCostume.ContainedItemData.CostString;
        
            // Sets the current item before the panel refresh, so costume actions target the tab's
            // headline costume.
            _currentCosmetic = tab.StoreItemListCostume.ContainedItemData;
            costText.text = tab.StoreItemListCostume.ContainedItemData.CostString;
            FireOnItemSelect(tab.StoreItemListCostume, tab.StoreItemListCostume.ContainedItemData as CostumeData);

            // Picking a costume tab closes every accessory tab.
            storeTabAccessoryList.ForEach(x => x.CloseTab());
        }
        
        private void BindCostumeItemButton(StoreItemButtonCostume itemButton)
        {
            // Costume counterpart of BindAccessoryItemButton, with the same capture and ordering.
            itemButton.OpenItemsButton.onClick.AddListener(delegate
            {
                FireOnItemSelect(itemButton, itemButton.ContainedItemData as CostumeData);
    
                _currentCosmetic = itemButton.ContainedItemData;
            });
        }
    }
}
