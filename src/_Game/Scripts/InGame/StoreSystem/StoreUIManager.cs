using System;
using System.Collections.Generic;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.Ingame.CosmeticSystem;
using _Game.Scripts.Ingame.SaveSystem;
using _Game.Scripts.Ingame.SaveSystem.Data;
using _Game.Scripts.Ingame.ShopSystem;
using _Game.Scripts.Managers;
using _Game.Scripts.UI;
using IxneNia.Scripts.Helpers;
using IxneNia.Scripts.Managers;
using Cinemachine;
using DamageNumbersPro;
using DG.Tweening;
using Lanbetia.Reflex;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.StoreSystem
{
    /// <summary>
    /// Drives the store screen. It opens and closes the store view, shows details for the picked
    /// accessory or costume, unlocks items by purchase, rewarded ad or free grant, and writes
    /// choices and unlocks to the save. Accessories and costumes share one set of action buttons,
    /// so the current item type decides which handler acts.
    /// </summary>
    public class StoreUIManager : MonoBehaviour, IMarkerObject
    {
        public bool IsInit { get; private set; }
        [SerializeField] private CameraManager cameraManager;
        [SerializeField] private UIManager uiManager;
        [SerializeField] private LevelManager levelManager;
        [SerializeField] private ResourceContainer resourceContainer;
        
        
        [SerializeField] private List<StoreTabAccessory> storeTabAccessoryList;
        [SerializeField] private List<StoreTabCostume> storeTabCostumeList;

        [SerializeField] private TextMeshProUGUI descriptionText;
        [SerializeField] private TextMeshProUGUI titleText;
        [SerializeField] private TextMeshProUGUI costText;

        
        [SerializeField] private Button rewardedButton;
        [SerializeField] private Button buyButton;
        [SerializeField] private Button selectButton;
        [SerializeField] private Button selectedButton;
        [SerializeField] private Button freeButton;

        [SerializeField] private Transform podiumCameraTransform;
        [SerializeField] private List<GameObject> storeObjectList;
        [SerializeField] private Button openButton;
        [SerializeField] private Button closeButton;

        /// <summary>
        /// Holds the item last picked in the store. It is either AccessoryData or CostumeData, and
        /// every action handler type-checks it before acting. It stays null until a tab or item
        /// button has been picked.
        /// </summary>
        private CosmeticData _currentCosmetic;
        private Vector3 _playerCameraPosition;
        
        public int InstanceID { get; private set; }

        public event UnityAction OnChange;
        public event UnityAction<CosmeticData, bool> OnSelect;
        public event UnityAction OnStoreOpen;
        public event UnityAction OnStoreClose;
        public event UnityAction OnStoreCloseWithChanges;
        public event UnityAction<CosmeticData> OnCosmeticPurchased;

        public bool StoreIsOpen { get; private set; }

        /// <summary>
        /// This is a Time.time deadline before which OpenStore does nothing. CloseStore sets it one
        /// second ahead, so a close followed at once by an open click is ignored.
        /// </summary>
        private float _storeOpenTime;
        /// <summary>
        /// Set by any unlock or selection while the store is open and cleared on open. CloseStore
        /// reads it to decide whether OnStoreCloseWithChanges fires.
        /// </summary>
        private bool _isCurrentChange;

        private void OnEnable()
        {
            openButton.onClick.AddListener(OpenStore);
            closeButton.onClick.AddListener(CloseStore);

            // Each shared action button gets both an accessory and a costume handler. Each handler
            // returns at once when _currentCosmetic is the other type, so only one of the pair
            // acts per click. Keep each pair together, and remove both in OnDisable.
            rewardedButton.onClick.AddListener(RewardedSelectedAccessory);
            rewardedButton.onClick.AddListener(RewardedSelectedCostume);
            buyButton.onClick.AddListener(BuySelectedAccessory);
            buyButton.onClick.AddListener(BuySelectedCostume);
            freeButton.onClick.AddListener(FreeGetSelectedAccessory);
            freeButton.onClick.AddListener(FreeGetSelectedCostume);
            selectButton.onClick.AddListener(SelectAccessory);
            selectButton.onClick.AddListener(SelectCostume);
            selectedButton.onClick.AddListener(SelectAccessory);
            selectedButton.onClick.AddListener(SelectCostume);

            // Tab selection events are subscribed here and unsubscribed in OnDisable. The two
            // lists must not change while the component is enabled, or a handler can be left
            // attached.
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
            // Blocks reopening for one second after CloseStore. If CloseStore ran at Time.time
            // 10.0, clicks before 11.0 are ignored.
            if (_storeOpenTime > Time.time)
                return;

            AnalyticsManager.LogMainShopOpen();
            
            // Turning each store object off and then on makes Unity run its OnDisable and OnEnable
            // again, which resets its state for this session.
            foreach (var store in storeObjectList)
            {
                store.SetActive(false);
                store.SetActive(true);
            }
            StoreIsOpen = true;

            OnStoreOpen?.Invoke();
            
            uiManager.HideAll();


            // Captured before the store view changes anything, so the value is the camera position
            // from before opening.
            _playerCameraPosition = cameraManager.virtualCamera.transform.position;
            
            openButton.gameObject.SetActive(false);
            closeButton.gameObject.SetActive(true);
            uiManager.SetActiveRewardedButton(false);
          
            
            // Re-selects the tab of the saved accessory so the screen starts on what the player
            // wears. Only the first tab whose item ID matches is used. If none matches, no
            // accessory tab is triggered.
            foreach (var tab in storeTabAccessoryList)
            {
                if (SaveManager.Instance.GetClothesID() == tab.StoreItemListAccessory.ContainedItemData.InstanceID)
                {
                    tab.ButtonListener();
                    break;
                }
            }
            
            // Same for the saved costume. Because this runs after the accessory loop, a matching
            // costume tab is the last selection made and becomes the current item.
            foreach (var tab in storeTabCostumeList)
            {
                if (SaveManager.Instance.GetCostumeID() == tab.StoreItemListCostume.ContainedItemData.InstanceID)
                {
                    tab.ButtonListener();
                    break;
                }
            }

            // Reset after the tab re-selection above, so opening the store alone never counts as a
            // change.
            _isCurrentChange = false;
        }

        private void CloseStore()
        {
            // Starts the one-second reopen block checked in OpenStore.
            _storeOpenTime = Time.time + 1.0f;
            AnalyticsManager.LogMainShopClose();
            
            foreach (var store in storeObjectList)
            {
                store.SetActive(false);
                store.SetActive(true);
            }
            
            StoreIsOpen = false;
            
            OnStoreClose?.Invoke();
            
            // Fires only when an unlock or selection happened since the last OpenStore.
            // OnStoreClose fires on every close.
            if(_isCurrentChange)
                OnStoreCloseWithChanges?.Invoke();
            
            uiManager.ShowStatic();

          
            uiManager.SetActiveRewardedButton(true);

            // Restores the open button and makes tab and item buttons non-interactable while the
            // store is closed.
            CloseButtons();
        }

        /// <summary>
        /// Runs CloseStore only the first time it is called, and marks the manager initialized.
        /// That first call also starts the one-second reopen block.
        /// </summary>
        private void CloseStoreInit()
        {
            if (IsInit == false)
            {
                IsInit = true;
                CloseStore();
            }
        }

        private void Start()
        {
            
        }

        /// <summary>
        /// If ads are already initialized, item access is set up now. Otherwise OpenAccessIfAdsInit
        /// is deferred to the ads init event.
        /// </summary>
        private void CheckAds()
        {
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
        /// Hides the buy button and shows the rewarded button. In each group, a select button is
        /// enabled only when its item is already unlocked.
        /// </summary>
        private void OpenAccessIfAdsInit()
        {
            buyButton.gameObject.SetActive(false);

            rewardedButton.gameObject.SetActive(true);

            foreach (var tab in storeTabAccessoryList)
            {
                tab.ContainedStoreItemGroup.SetActiveSelectButton(tab.ContainedStoreItemGroup.NonContainedStoreItemButtonAccessory.ContainedItemData.IsUnlocked == true);
                tab.ContainedStoreItemGroup.ContainedStoreItemButtonAccessory.SetActiveSelectButton(tab.ContainedStoreItemGroup.ContainedStoreItemButtonAccessory.ContainedItemData.IsUnlocked == true);
            }
            
            foreach (var tab in storeTabCostumeList)
            {
                tab.ContainedStoreItemGroup.SetActiveSelectButton(tab.ContainedStoreItemGroup.NonContainedStoreItemButtonCostume.ContainedItemData.IsUnlocked == true);
                tab.ContainedStoreItemGroup.ContainedStoreItemButtonCostume.SetActiveSelectButton(tab.ContainedStoreItemGroup.ContainedStoreItemButtonCostume.ContainedItemData.IsUnlocked == true);
            }
        }

        private void RegisterAdsInit()
        {
            // This subscription is never removed here, so each call adds another handler.
            AdsManager.OnInitCompleted += OpenAccessIfAdsInit;
        }

        /// <summary>
        /// Disables buy, rewarded and all select buttons regardless of unlock state.
        /// </summary>
        private void CloseAccessIfAdsInit()
        {
            buyButton.gameObject.SetActive(false);
            rewardedButton.gameObject.SetActive(false);
            
            foreach (var tab in storeTabAccessoryList)
            {
                tab.ContainedStoreItemGroup.SetActiveSelectButton(false);
                tab.ContainedStoreItemGroup.ContainedStoreItemButtonAccessory.SetActiveSelectButton(false);
            }
            
            foreach (var tab in storeTabCostumeList)
            {
                tab.ContainedStoreItemGroup.SetActiveSelectButton(false);
                tab.ContainedStoreItemGroup.ContainedStoreItemButtonCostume.SetActiveSelectButton(false);
            }
        }

        /// <summary>
        /// Fills the detail panel and decides which action buttons show for a general cosmetic. Any
        /// locked item makes the rewarded button interactable. A locked item also sets
        /// costumeHasAd, which keeps the free button hidden in both branches below.
        /// </summary>
        private void FireOnItemSelect(StoreItemButtonBase storeItemButtonBase, CosmeticData cosmeticData)
        {
            descriptionText.text = cosmeticData.SelectDescriptionText;
            titleText.text = cosmeticData.SelectTitleText;

            var costumeHasAd = false;

            if (!storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                costumeHasAd = true;
                rewardedButton.interactable = true;
            }

            if (storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                // Unlocked items show this text instead of a price. Purchases write the same text
                // into CostString.
                costText.text = "UNLOCKED!";
            }
            else
            {
                costText.text = storeItemButtonBase.ContainedItemData.CostString;
            }

            
            // The currency icon follows the store type. Any other type leaves the previous icon in
            // place.
            if (cosmeticData.StoreType == EStoreType.Soft)
            {
                resourceContainer.currencyImage.sprite = uiManager.resourceContainer.GetCurrencyIcon();
            }
            else if (cosmeticData.StoreType == EStoreType.Premium)
            {
                resourceContainer.currencyImage.sprite = uiManager.resourceContainer.GetPremiumCurrencyIcon();
            }

            var timewillArriveSummon = PlayerInformationContainer.Instance.InAppPurchaseEnabled == true;
            var videoAdsHasInit = AdsManager.InitCompleted == true;

            // The free button can appear only when ads have initialized and the current level
            // enables it. Otherwise it is always hidden.
            if (videoAdsHasInit && levelManager.CurrentLevelData.improvedOptions.getEnabled)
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

            // Select shows for unlocked items not worn, and selected shows for the worn one.
            // Locked items show neither.
            selectButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == false);
            selectedButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == true);
            
            OnSelect?.Invoke(cosmeticData, storeItemButtonBase.ContainedItemData.IsSelected);
        }

        /// <summary>
        /// This overload is the accessory version. Any accessory with an InstanceID above zero sets
        /// accessoryHasAd, which keeps the free button hidden for it. So only an ID of zero or
        /// below can get a free unlock here.
        /// </summary>
        private void FireOnItemSelect(StoreItemButtonBase storeItemButtonBase,  AccessoryData accessoryData)
        {
            descriptionText.text = accessoryData.SelectDescriptionText;
            titleText.text = accessoryData.SelectTitleText;

            var accessoryHasAd = false;

            if (accessoryData.InstanceID > 0)
            {
                accessoryHasAd = true;
                rewardedButton.interactable = true;
            }

            if (storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                costText.text = "UNLOCKED!";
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

            
            var timewillArriveSummon = PlayerInformationContainer.Instance.InAppPurchaseEnabled == true;
            var videoAdsHasInit = AdsManager.InitCompleted == true;

            if (videoAdsHasInit && levelManager.CurrentLevelData.improvedOptions.getEnabled)
            {
                // Unlocked accessories never show the free button.
                if (!storeItemButtonBase.ContainedItemData.IsUnlocked)
                {
                    if (timewillArriveSummon)
                    {
                        // When in-app purchases are enabled, a free accessory also requires the
                        // free rule to allow it and fewer than three skins unlocked.
                        freeButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == false && accessoryHasAd == false && FreeSkinRules.IsFreeAccessoryAvailable() == true && PlayerInformationContainer.Instance.ThreeSkinsUnlocked == false);
                    }
                    else
                    {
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
            
            OnSelect?.Invoke(accessoryData, storeItemButtonBase.ContainedItemData.IsSelected);
        }

        /// <summary>
        /// This overload is the costume version. It has no ad flag, so a locked costume's free
        /// button depends only on the free rules below.
        /// </summary>
        private void FireOnItemSelect(StoreItemButtonBase storeItemButtonBase,  CostumeData costumeData)
        {
            descriptionText.text = costumeData.SelectDescriptionText;
            titleText.text = costumeData.SelectTitleText;

            if (!storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                rewardedButton.interactable = true;
            }

            if (storeItemButtonBase.ContainedItemData.IsUnlocked)
            {
                costText.text = "UNLOCKED!";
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

            var timewillArriveSummon = PlayerInformationContainer.Instance.InAppPurchaseEnabled;
            var videoAdsHasInit = AdsManager.InitCompleted;
            
            if (videoAdsHasInit && levelManager.CurrentLevelData.improvedOptions.getEnabled)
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
            
            selectButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == false);
            selectedButton.gameObject.SetActive(storeItemButtonBase.ContainedItemData.IsUnlocked == true && storeItemButtonBase.ContainedItemData.IsSelected == true);
            
            OnSelect?.Invoke(costumeData, storeItemButtonBase.ContainedItemData.IsSelected);
        }

        /// <summary>
        /// The shared rewarded button runs this and RewardedSelectedCostume. This one acts only for
        /// accessories. The ad-opened callback reads _currentCosmetic when the ad opens, not when
        /// it was requested.
        /// </summary>
        private void RewardedSelectedAccessory()
        {
            if (!(_currentCosmetic is AccessoryData))
                return;

            AdsManager.ShowRewardedAd(_currentCosmetic.InstanceID, RewardedSuccessAccessory, onAdOpenedMethod: () =>
            {
                AnalyticsManager.LogShopVideo(false, EOtherInformationsAboutRewardedAds.DirectlyBySkin, _currentCosmetic.InstanceID.ToString());
            });
        }
        
        private void RewardedSelectedCostume()
        {
            if (!(_currentCosmetic is CostumeData))
                return;

            AdsManager.ShowRewardedAd(_currentCosmetic.InstanceID, RewardedSuccessCostume, onAdOpenedMethod: () =>
            {
                AnalyticsManager.LogShopVideo(false, EOtherInformationsAboutRewardedAds.DirectlyBySkin, _currentCosmetic.InstanceID.ToString());
            });
        }

        /// <summary>
        /// On ad completion the unlock goes through BuySelectedAccessory, so it follows the same
        /// currency TryBuy path as a purchase. The rewarded button is disabled afterward whether or
        /// not that call unlocked anything.
        /// </summary>
        private void RewardedSuccessAccessory()
        {
            AnalyticsManager.LogShopVideo(true, EOtherInformationsAboutRewardedAds.DirectlyBySkin, _currentCosmetic.InstanceID.ToString());
            
            BuySelectedAccessory();
        
            rewardedButton.interactable = false;
        }
        
        private void RewardedSuccessCostume()
        {
            AnalyticsManager.LogShopVideo(true, EOtherInformationsAboutRewardedAds.DirectlyBySkin, _currentCosmetic.InstanceID.ToString());
            
            BuySelectedCostume();
        
            rewardedButton.interactable = false;
        }

        /// <summary>
        /// Buys the current accessory with the currency matching its store type. CostString must
        /// parse as an integer: int.Parse throws on any other text, including "UNLOCKED!" after a
        /// purchase. A failed TryBuy only logs and changes nothing.
        /// </summary>
        private void BuySelectedAccessory()
        {
            var selectedItemData = _currentCosmetic as AccessoryData;

            if (selectedItemData == null)
                return;
            
            var cost = selectedItemData.CostString;

            if (selectedItemData.StoreType == EStoreType.Premium)
            {
                if (InternalService.Resolve<CollectableService>().TryBuy(EPremiumCollectableType.Premium_Currency, int.Parse(cost)))
                {
                    AnalyticsManager.LogShopCurrentStorePurchase(true, EOtherInformationsAboutStorePurchase.AccessorySkin, $"Skin_{selectedItemData.InstanceID}");
                    SoundManager.Instance.PlayMoneySpendSfx();
                    
                    // CostString and IsUnlocked are set before SaveScore, because SaveScore copies
                    // both fields into the save records.
                    cost = "UNLOCKED!";
                    selectedItemData.CostString = cost;
                    selectedItemData.IsUnlocked = true;
                    
                    
                    costText.text = cost;
                    
                    
                    _isCurrentChange = true;

                    SaveScore();

                    // Raised only after the save is written, so listeners see persisted state.
                    OnCosmeticPurchased?.Invoke(selectedItemData);
                }
                else
                {
                    AnalyticsManager.LogShopCurrentStorePurchaseFailure(false, EOtherInformationsAboutStorePurchase.AccessorySkin, $"Skin_{selectedItemData.InstanceID}", EOtherInformationsAboutStorePurchaseFailure.DoesStorePurchaseAllowedFalse);
                }
            }
            else if (selectedItemData.StoreType == EStoreType.Soft)
            {
                if (InternalService.Resolve<CollectableService>().TryBuy(EPremiumCollectableType.Currency, int.Parse(cost)))
                {
                    AnalyticsManager.LogShopCurrentStorePurchase(true, EOtherInformationsAboutStorePurchase.AccessorySkin, $"Skin_{selectedItemData.InstanceID}");
                    SoundManager.Instance.PlayMoneySpendSfx();
                    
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
        /// This is the costume counterpart of BuySelectedAccessory, with the same parse rule and
        /// the same order of update, save and event.
        /// </summary>
        private void BuySelectedCostume()
        {
            var selectedItemData = _currentCosmetic as CostumeData;

            if (selectedItemData == null)
                return;
            
            var cost = selectedItemData.CostString;

            if (selectedItemData.StoreType == EStoreType.Premium)
            {
                if (InternalService.Resolve<CollectableService>().TryBuy(EPremiumCollectableType.Premium_Currency, int.Parse(cost)))
                {
                    AnalyticsManager.LogShopCurrentStorePurchase(true, EOtherInformationsAboutStorePurchase.CostumeSkin, $"Skin_{selectedItemData.InstanceID}");
                    SoundManager.Instance.PlayMoneySpendSfx();
                    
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
                if (InternalService.Resolve<CollectableService>().TryBuy(EPremiumCollectableType.Currency, int.Parse(cost)))
                {
                    AnalyticsManager.LogShopCurrentStorePurchase(true, EOtherInformationsAboutStorePurchase.CostumeSkin, $"Skin_{selectedItemData.InstanceID}");
                    SoundManager.Instance.PlayMoneySpendSfx();
                    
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
        /// Unlocks the accessory without charging. CostString becomes "0" rather than the unlocked
        /// text, and that value is saved as the item's total cost.
        /// </summary>
        private void FreeGetSelectedAccessory()
        {
            var selectedItemData = _currentCosmetic as AccessoryData;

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
        /// This is the costume counterpart of FreeGetSelectedAccessory. It saves "0" as the cost
        /// and logs one skin reward.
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
        /// cosmetic across both lists is selected afterward. The selection is not saved here. It
        /// reaches the save only on the next SaveScore, which runs after an unlock.
        /// </summary>
        private void SelectAccessory()
        {
            var selectedItemData = _currentCosmetic as AccessoryData;

            if (selectedItemData == null)
                return;
            
            foreach (var tab in storeTabAccessoryList) 
            {
                if (selectedItemData.InstanceID == tab.StoreItemListAccessory.ContainedItemData.InstanceID)
                {
                    tab.StoreItemListAccessory.ContainedItemData.IsSelected = true;
                    tab.StoreItemListAccessory.ContainedItemData.IsSelected = true;
                }
                else
                {
                    tab.StoreItemListAccessory.ContainedItemData.IsSelected = false;
                    tab.StoreItemListAccessory.ContainedItemData.IsSelected = false;
                }
            }
            
            foreach (var tab in storeTabCostumeList)
            {
                tab.StoreItemListCostume.ContainedItemData.IsSelected = false;
                tab.StoreItemListCostume.ContainedItemData.IsSelected = false;
            }
            
            // Listeners get the selection before the panel refresh. FireOnItemSelect below invokes
            // OnSelect a second time.
            OnSelect?.Invoke(selectedItemData, true);
            
            FireOnItemSelect(_currentCosmetic.StoreGroupData.NonContainedStoreItemButtonAccessory, selectedItemData);

            _isCurrentChange = true;
        }
        
        /// <summary>
        /// This is the costume counterpart of SelectAccessory. It clears all accessories and marks
        /// only the matching costume as selected.
        /// </summary>
        private void SelectCostume()
        {
            var selectedItemData = _currentCosmetic as CostumeData;

            if (selectedItemData == null)
                return;
            
            foreach (var tab in storeTabAccessoryList)
            {
                tab.StoreItemListAccessory.ContainedItemData.IsSelected = false;
                tab.StoreItemListAccessory.ContainedItemData.IsSelected = false;
            }
            
            foreach (var tab in storeTabCostumeList)
            {
                if (selectedItemData.InstanceID == tab.StoreItemListCostume.ContainedItemData.InstanceID)
                {
                    tab.StoreItemListCostume.ContainedItemData.IsSelected = true;
                    tab.StoreItemListCostume.ContainedItemData.IsSelected = true;
                }
                else
                {
                    tab.StoreItemListCostume.ContainedItemData.IsSelected = false;
                    tab.StoreItemListCostume.ContainedItemData.IsSelected = false;
                }
            }
            
            OnSelect?.Invoke(selectedItemData, true);
            
            FireOnItemSelect(_currentCosmetic.StoreGroupData.NonContainedStoreItemButtonCostume, selectedItemData);
            
            _isCurrentChange = true;
        }

        /// <summary>
        /// Copies the in-memory state of every listed item into the loaded save and writes it back.
        /// The selected accessory and costume IDs are stored. If several are marked selected, the
        /// last one in list order wins. If none is, the stored ID keeps its old value. An item
        /// whose ID has no save record is not written.
        /// </summary>
        private void SaveScore()
        {
            var currentSave = SaveManager.Instance.LoadData();

            foreach (var tab in storeTabAccessoryList)
            {
                if (tab.StoreItemListAccessory.ContainedItemData.IsSelected == true)
                {
                    currentSave.clothesID = tab.StoreItemListAccessory.ContainedItemData.InstanceID;
                }

                foreach (var save in currentSave.PropertiesSaveArrayHolder.storeClothesSaverInformationList)
                {
                    if (tab.StoreItemListAccessory.ContainedItemData.InstanceID == save.clothesID)
                    {
                        save.isUnlocked = tab.StoreItemListAccessory.ContainedItemData.IsUnlocked;
                        save.totalCost = tab.StoreItemListAccessory.ContainedItemData.CostString;
                    }
                }
            }

            foreach (var tab in storeTabCostumeList)
            {
                if (tab.StoreItemListCostume.ContainedItemData.IsSelected == true)
                {
                    currentSave.costumeID = tab.StoreItemListCostume.ContainedItemData.InstanceID;
                }

                foreach (var save in currentSave.PropertiesSaveArrayHolder.storeCostumeSaverInformationList)
                {
                    if (tab.StoreItemListCostume.ContainedItemData.InstanceID == save.costumeID)
                    {
                        save.isUnlocked = tab.StoreItemListCostume.ContainedItemData.IsUnlocked;
                        save.totalCost = tab.StoreItemListCostume.ContainedItemData.CostString;
                    }
                }
            }
            
            
            SaveManager.Instance.SaveGame(currentSave);
        }

        /// <summary>
        /// Removes every listener from tab and item buttons, including any added by other
        /// components.
        /// </summary>
        private void ClearButtonListeners()
        {
            foreach (var tab in storeTabAccessoryList)
            {
                tab.TabButton.onClick.RemoveAllListeners();
                tab.StoreItemListAccessory.NonContainedStoreItemButtonAccessory.OpenItemsButton.onClick.RemoveAllListeners();
                tab.StoreItemListAccessory.ContainedStoreItemButtonAccessory.OpenItemsButton.onClick.RemoveAllListeners();
            }
            
            foreach (var tab in storeTabCostumeList)
            {
                tab.TabButton.onClick.RemoveAllListeners();
                tab.StoreItemListCostume.NonContainedStoreItemButtonCostume.OpenItemsButton.onClick.RemoveAllListeners();
                tab.StoreItemListCostume.ContainedStoreItemButtonCostume.OpenItemsButton.onClick.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Item buttons are made non-interactable only for the contained entries. The non-contained
        /// entries keep their current state.
        /// </summary>
        private void CloseButtons()
        {
            openButton.gameObject.SetActive(true);
            closeButton.gameObject.SetActive(false);

            foreach (var tab in storeTabAccessoryList)
            {
                tab.TabButton.interactable = false;
                tab.StoreItemListAccessory.ContainedStoreItemButtonAccessory.OpenItemsButton.interactable = false;
            }

            foreach (var tab in storeTabCostumeList)
            {
                tab.TabButton.interactable = false;
                tab.StoreItemListCostume.ContainedStoreItemButtonCostume.OpenItemsButton.interactable = false;
            }
        }

        private void FireOnChange()
        {
            OnChange?.Invoke();
        }

        private void HandleChange(object sender, EventArgs args)
        {
            OnChange?.Invoke();
        }
        
        private void HandleOtherChange(object sender, EventArgs args)
        {
            OnChange?.Invoke();
        }
        
        /// <summary>
        /// A tab pick shows the tab's item and makes it current, but does not refresh the action
        /// buttons. Those buttons keep the state left by the previous FireOnItemSelect.
        /// </summary>
        private void HandleAccessoryTabSelect(StoreTabAccessory tab)
        {
            descriptionText.text = tab.StoreItemListAccessory.ContainedItemData.SelectDescriptionText;
            titleText.text = tab.StoreItemListAccessory.ContainedItemData.SelectTitleText;
        
            costText.text = tab.StoreItemListAccessory.ContainedItemData.CostString;
        
            _currentCosmetic = tab.StoreItemListAccessory.ContainedItemData;
            
            AdsManager.ResetGettedByVideoRewardNullAndNonContainedCostumes();
        }
        
        /// <summary>
        /// The panel is refreshed before _currentCosmetic changes. During FireOnItemSelect, and in
        /// OnSelect listeners, _currentCosmetic still holds the previous item.
        /// </summary>
        private void BindAccessoryItemButton(StoreItemButtonAccessory itemButton)
        {
            itemButton.OpenItemsButton.onClick.AddListener(delegate
            {
                FireOnItemSelect(itemButton, itemButton.ContainedItemData as AccessoryData);
    
                _currentCosmetic = itemButton.ContainedItemData;
                
                AdsManager.ResetGettedByVideoRewardNullAndNonContainedCostumes();
            });
        }
        
        /// <summary>
        /// This is the costume counterpart of HandleAccessoryTabSelect. The cost text is written
        /// twice with the same value.
        /// </summary>
        private void HandleCostumeTabSelect(StoreTabCostume tab)
        {
            descriptionText.text = tab.StoreItemListCostume.ContainedItemData.SelectDescriptionText;
            titleText.text = tab.StoreItemListCostume.ContainedItemData.SelectTitleText;
        
            costText.text = tab.StoreItemListCostume.ContainedItemData.CostString;
        
            _currentCosmetic = tab.StoreItemListCostume.ContainedItemData;
            costText.text = tab.StoreItemListCostume.ContainedItemData.CostString;
            
            AdsManager.ResetGettedByVideoRewardNullAndNonContainedCostumes();
        }
        
        /// <summary>
        /// As in BindAccessoryItemButton, _currentCosmetic is updated only after the panel refresh
        /// and OnSelect have run.
        /// </summary>
        private void BindCostumeItemButton(StoreItemButtonCostume itemButton)
        {
            itemButton.OpenItemsButton.onClick.AddListener(delegate
            {
                FireOnItemSelect(itemButton, itemButton.ContainedItemData as CostumeData);
    
                _currentCosmetic = itemButton.ContainedItemData;
                
                AdsManager.ResetGettedByVideoRewardNullAndNonContainedCostumes();
            });
        }
    }
}
