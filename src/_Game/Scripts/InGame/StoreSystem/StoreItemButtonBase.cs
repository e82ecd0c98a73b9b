using _Game.Scripts.InGame.Cosmetic.Data;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.StoreSystem
{
    /// <summary>
    /// Shared look and click behaviour for store item buttons; subclasses supply the data and the
    /// per-state sprite choice.
    /// </summary>
    public class StoreItemButtonBase : MonoBehaviour
    {
        [SerializeField]
        private Animator myAnimator;
        [SerializeField]
        protected Button itemButton;
        [SerializeField]
        protected Image backgroundImage;
        [SerializeField]
        protected Image itemImageSprite;
        [SerializeField]
        protected Image lockImage;
        
        [SerializeField]
        protected Sprite showedSprite;
        [SerializeField]
        protected Sprite unlockedSprite;
        [SerializeField]
        protected Sprite useSprite;
        [SerializeField]
        protected Sprite selectedSprite;
        [SerializeField]
        protected Sprite purchasedSprite;
        
        // Debug
        [SerializeField]
        protected TextMeshProUGUI unlockLevelText;
        [SerializeField]
        protected TextMeshProUGUI cosmeticNameText;

        protected bool _isDefault;
        
        public event UnityAction<StoreItemButtonBase, CosmeticData> OnItemSelect;
        
        protected CosmeticData _cosmeticData;

        public CosmeticData ContainedItemData => _cosmeticData;
        public Button OpenItemsButton => itemButton;

        /// <summary>
        /// Like the tabs, the button is usable again whenever the store switches it back on.
        /// </summary>
        protected virtual void OnEnable()
        {
            itemButton.interactable = true;
        }

        /// <summary>
        /// Empty in the base; subclasses call it first so shared setup can be added here later
        /// without changing them.
        /// </summary>
        public virtual void Initialize(Sprite buttonSprite)
        {
            
        }

        public virtual void Initialize(Sprite buttonSprite, CostumeData costumeData, bool isDefaultCosmetic = false)
        {
            
        }
        
        public virtual void Initialize(Sprite buttonSprite, AccessoryData accessoryData, bool isDefaultCosmetic = false)
        {
            
        }

        /// <summary>
        /// The animator is paused during the punch so it does not overwrite the scale; the tween
        /// ignores time scale so it plays while the game is paused, and the animator comes back on
        /// only when the punch completes. A tap during a punch completes it first, so the next
        /// one starts from the button's own size.
        /// </summary>
        private void PlayClickAnimation()
        {
            transform.DOComplete();
            myAnimator.enabled = false;
            
            transform.DOPunchScale(0.5f * Vector3.one, 0.5f).SetUpdate(true).OnComplete((() =>
            {
                myAnimator.enabled = true;
            }));
        }
        
        public virtual void UpdateButton()
        {
            
        }
        
        public virtual void CheckIsCurrent()
        {
            
        }
        
        /// <summary>
        /// Sets the selected background and the purchased item sprite regardless of the item's lock
        /// or purchase state.
        /// </summary>
        public void Selected()
        {
            backgroundImage.sprite = selectedSprite;
            itemImageSprite.sprite = purchasedSprite;
        }

        /// <summary>
        /// Plays the animation and marks the background selected before listeners run, so listeners
        /// that refresh buttons see this one already selected.
        /// </summary>
        protected virtual void FireOnItemSelect()
        {
            PlayClickAnimation();
            
            backgroundImage.sprite = selectedSprite;
            
            OnItemSelect?.Invoke(this, _cosmeticData);
        }
    }
}
