/*
 * A tab button that, when its group activates it, shows its linked page and tells the page it
 * opened, and on deactivation tells the page it closed before hiding it. Clicks go to the owning
 * group, which decides which button to activate. The group reference and Button are set only by
 * BuildButton, so it must run before any click or activation. Pointer enter, exit, down, up and
 * highlight hooks do nothing here and are left for subclasses.
 */
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabGroups;
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabPages;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
namespace _IxneNia.GenericSystems.PopupSystem.TabSystem.TabButtons
{
    [RequireComponent(typeof(Image))]
    public abstract class TabButtonBase : MonoBehaviour, IPointerEnterHandler,
                                          IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
                                          IPointerClickHandler
    {
        [Header("Tab References")]
        [SerializeField]
        private TabPageBase tabPage;

        [SerializeField]
        private TabType currentTabType;

        public TabType CurrentTabType => currentTabType;

        protected Button Button;
        protected TabGroupBase TabGroupBase;

        public virtual void BuildButton(TabGroupBase tabGroupBase)
        {
            TabGroupBase = tabGroupBase;
            // RequireComponent only guarantees an Image, so this is null unless a Button also sits
            // on this object.
            Button = GetComponent<Button>();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void ActivateButton()
        {
            // Activated first so the page's open handler runs on an active object.
            tabPage.gameObject.SetActive(true);
            tabPage.OnPageOpened();
        }

        public virtual void DeActiveButton()
        {
            // The close handler runs while the page is still active; only then is it hidden.
            tabPage.OnPageClosed();
            tabPage.gameObject.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            TabGroupBase.OnTabClicked(this);
        }

        public virtual void EnableHighlightButton()
        {
        }

        public virtual void DisableHighlightButton()
        {
        }
    }
}
