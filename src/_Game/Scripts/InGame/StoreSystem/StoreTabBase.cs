/*
 * Base for a store tab. Awake wires the tab button to OpenTab, which shows the tab's showroom
 * object, resets the item list's scroll, punches the item container and raises OnTabOpen, while
 * CloseTab hides the showroom again. Subclasses override Initialize to fill the tab and extend
 * OpenTab.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.StoreSystem
{
    public class StoreTabBase : MonoBehaviour
    {
        /// <summary>
        /// Subclasses pass this to the showroom to say which kind of cosmetic to show.
        /// </summary>
        [SerializeField]
        protected CosmeticType tabCosmeticType;
        [SerializeField]
        protected GameObject showRoomParent;
        
        [SerializeField]
        protected Sprite tabButtonActiveSprite;
        [SerializeField]
        protected Sprite tabButtonDeActiveSprite;
        
        [SerializeField]
        protected ScrollRect scrollRect;
        [SerializeField]
        protected Button tabButton;
        [SerializeField]
        protected Image buttonImage;
        [SerializeField]
        protected Transform itemButtonParent;
        [SerializeField]
        protected Sprite itemButtonSprite;

        [SerializeField]
        protected bool isFirstTab;
        
        public event UnityAction OnTabOpen;

        public CosmeticType TabCosmeticType => tabCosmeticType;
        public Button TabButton => tabButton;

        protected virtual void Awake()
        {
            tabButton.onClick.AddListener(OpenTab);
        }

        /// <summary>
        /// The store switches its objects off and on when it opens, which makes the tab usable
        /// again after closing made it non-interactable.
        /// </summary>
        protected virtual void OnEnable()
        {
            tabButton.interactable = true;
        }

        public virtual void Initialize(Cosmetic.Data.CosmeticResources cosmeticResources)
        {
            
        }

        protected virtual void OpenTab()
        {
            // With no showroom assigned, the tab's last child is used and kept in the field, so
            // the lookup happens once.
            if (showRoomParent == null)
            {
                showRoomParent = transform.GetChild(transform.childCount - 1).gameObject;
            }

            if (!showRoomParent.activeInHierarchy)
                showRoomParent.SetActive(true);

            // 1 is the end of the scrollbar's range, the top under Unity's default bottom-to-top
            // direction.
            scrollRect.verticalScrollbar.value = 1;
            
            // Ignores time scale like the button punch, so it plays while the game is paused.
            itemButtonParent.DOPunchScale(0.5f * Vector3.one, 0.5f).SetUpdate(true);
            
            OnTabOpen?.Invoke();
        }
        
        public virtual void CloseTab()
        {
            if (showRoomParent == null)
            {
                // Same fallback as OpenTab, so whichever runs first sets the field.
                showRoomParent = transform.GetChild(transform.childCount - 1).gameObject;
            }

            if (showRoomParent.activeInHierarchy)
                showRoomParent.SetActive(false);
        }
    }
}
