/*
 * List button for one costume in the store. Initialize keeps the costume, notes whether it is the
 * default, draws the button and hooks the click to FireOnItemSelect. UpdateButton chooses the
 * sprite and lock from the level requirement, purchase state, current level index, development
 * flag and reward flag. A click animates through the base class, restores the drawn sprite and
 * raises this class's OnItemSelect with the costume.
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
    public class StoreItemButtonCostume : StoreItemButtonBase
    {
        /// <summary>
        /// Same object as the base _cosmeticData, typed to reach CostumeName and CurrentCostume.
        /// </summary>
        private CostumeData _costumeData;
        
        /// <summary>
        /// Its own event, raised after the base class's OnItemSelect on each click.
        /// </summary>
        public event UnityAction<StoreItemButtonCostume, CostumeData> OnItemSelect;
        
        public override void Initialize(Sprite buttonSprite, CostumeData costumeData, bool isDefaultCosmetic = false)
        {
            base.Initialize(buttonSprite);
            
            _costumeData = costumeData;
            _cosmeticData = costumeData;
            
            _isDefault = isDefaultCosmetic;
            
            // Runs only after both data fields and _isDefault are set, since the drawing reads all
            // three.
            UpdateButton();

            itemButton.onClick.AddListener(FireOnItemSelect);
        }

        public override void UpdateButton()
        {
            base.UpdateButton();
            
            if (_costumeData == null) return;

            // With a level requirement, purchasable wins; otherwise the lock shows while
            // PlayerLevel exceeds LevelIndex, e.g. level 4 against index 2 stays locked, and
            // against index 4 it opens with useSprite for the default costume.
            if (_cosmeticData is { PlayerLevel: > 0 })
            {
                if (_cosmeticData.CanBePurchased)
                {
                    showedSprite = purchasedSprite;
                    lockImage.gameObject.SetActive(false);
                }
                else if (_costumeData.PlayerLevel > LevelManager.Instance.LevelIndex)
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
                // Development builds show no lock for costumes without a level requirement.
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
                // Otherwise the video_view_rewarded flag alone decides whether such a costume is
                // unlocked.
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

            // The level label shows only for costumes with a level requirement.
            unlockLevelText.transform.parent.gameObject.SetActive(_cosmeticData.PlayerLevel > 0);
            cosmeticNameText.transform.parent.gameObject.SetActive(true);
            
            unlockLevelText.text = $"Unlock Level: {_cosmeticData.PlayerLevel}";
            cosmeticNameText.text = $"Name: {_costumeData.CostumeName}";
        }
        
        public override void CheckIsCurrent()
        {
            base.CheckIsCurrent();
            
            // Marked when this costume is the worn one.
            if (_costumeData.CurrentCostume)
            {
                // Overrides the item image with purchasedSprite until the next UpdateButton or
                // click.
                Selected();
            }
        }
        
        protected override void FireOnItemSelect()
        {
            // A button with no costume returns here before any animation or event.
            if (_costumeData == null) return;

            base.FireOnItemSelect();
            
            // Restores the sprite chosen by UpdateButton in place of the purchasedSprite Selected
            // may have set.
            itemImageSprite.sprite = showedSprite;
            
            OnItemSelect?.Invoke(this, _costumeData);
        }
    }
}
