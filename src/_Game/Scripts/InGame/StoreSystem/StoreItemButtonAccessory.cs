/*
 * Store button for one accessory. Initialize stores the accessory, sets the default flag, draws
 * the button through UpdateButton and wires the click to FireOnItemSelect. UpdateButton picks the
 * shown sprite and the lock icon from the accessory's level and purchase state, the current level
 * index, a development flag and a reward flag. A click plays the base animation, puts the chosen
 * sprite back and raises this class's own OnItemSelect with the accessory.
 */
using _Game.Keys;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.Managers;
using IxneNia.Mono;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.StoreSystem
{
    public class StoreItemButtonAccessory : StoreItemButtonBase
    {
        /// <summary>
        /// The same object as the base _cosmeticData, typed so AccessoryName and CurrentAccessory
        /// can be read.
        /// </summary>
        private AccessoryData _accessoryData;
        
        /// <summary>
        /// Separate from the base class's OnItemSelect; a click raises the base event first, then
        /// this one.
        /// </summary>
        public event UnityAction<StoreItemButtonAccessory, AccessoryData> OnItemSelect;
        
        public override void Initialize(Sprite buttonSprite, AccessoryData accessoryData, bool isDefaultCosmetic = false)
        {
            base.Initialize(buttonSprite);
            _accessoryData = accessoryData;
            // Both fields must be set before UpdateButton, which reads the level through the base
            // field and the name through the typed one.
            _cosmeticData = accessoryData;

            _isDefault = isDefaultCosmetic;
            
            UpdateButton();

            itemButton.onClick.AddListener(FireOnItemSelect);
        }

        public override void UpdateButton()
        {
            base.UpdateButton();
            
            if (_accessoryData == null) return;

            // Purchasable items come first, then the lock stays on while PlayerLevel exceeds
            // LevelIndex: PlayerLevel 5 with LevelIndex 3 and CanBePurchased false shows
            // unlockedSprite locked, and at LevelIndex 5 it unlocks, showing useSprite if it is
            // the default.
            if (_cosmeticData is { PlayerLevel: > 0 })
            {
                if (_cosmeticData.CanBePurchased)
                {
                    showedSprite = purchasedSprite;
                    lockImage.gameObject.SetActive(false);
                }
                else if (_accessoryData.PlayerLevel > LevelManager.Instance.LevelIndex)
                {
                    showedSprite = unlockedSprite;
                    lockImage.gameObject.SetActive(true);
                }
                else
                {
                    showedSprite = _isDefault ? useSprite : unlockedSprite;
                    lockImage.gameObject.SetActive(false);
                }
            }
            else if (DefaultValueKeys.IsDevelopment)
            {
                // Items with PlayerLevel 0 or less never show the lock in development.
                if (_cosmeticData.CanBePurchased)
                {
                    showedSprite = purchasedSprite;
                    lockImage.gameObject.SetActive(false);
                }
                else
                {
                    showedSprite = unlockedSprite;
                    lockImage.gameObject.SetActive(false);
                }
            }
            else
            {
                // Outside development, this flag alone decides whether items with no level
                // requirement are unlocked.
                if (CompanyDataModel.Instance.followingFBAccountModel.followData.video_view_rewarded)
                {
                    showedSprite = _isDefault ? useSprite : unlockedSprite;
                    lockImage.gameObject.SetActive(false);
                }
                else
                {
                    showedSprite = unlockedSprite;
                    lockImage.gameObject.SetActive(true);
                }
            }
            
            itemImageSprite.sprite = showedSprite;
            
            
            // Debug
            unlockLevelText.transform.parent.gameObject.SetActive(false);
            cosmeticNameText.transform.parent.gameObject.SetActive(false);

            unlockLevelText.transform.parent.gameObject.SetActive(_cosmeticData.PlayerLevel > 0);
            cosmeticNameText.transform.parent.gameObject.SetActive(true);

            unlockLevelText.text = $"Unlock Level: {_cosmeticData.PlayerLevel}";
            cosmeticNameText.text = $"Name: {_accessoryData.AccessoryName}";
        }
        
        /// <summary>
        /// Marks this button as selected when its accessory is the worn one.
        /// </summary>
        public override void CheckIsCurrent()
        {
            base.CheckIsCurrent();
            
            // Selected puts purchasedSprite on the item image until UpdateButton or a click sets
            // showedSprite again.
            if (_accessoryData.CurrentAccessory)
            {
                Selected();
            }
        }
        
        protected override void FireOnItemSelect()
        {
            // Checked before the base call, so a button with no data plays no animation and raises
            // neither event.
            if (_accessoryData == null) return;

            base.FireOnItemSelect();
            
            // Replaces the purchasedSprite that Selected may have set, while the selected
            // background stays.
            itemImageSprite.sprite = showedSprite;
            
            OnItemSelect?.Invoke(this, _accessoryData);
        }
    }
}
