/*
 * Holds a fixed list of tab buttons and keeps at most one selected. On Awake it binds every button
 * to itself and closes every page. A click deactivates the previous selection before activating
 * the clicked one. Pointer enter, exit, down and up hooks are empty here.
 */
using System.Collections.Generic;
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabButtons;
using DG.Tweening;
using UnityEngine;
namespace _IxneNia.GenericSystems.PopupSystem.TabSystem.TabGroups
{
    public class TabGroupBase : MonoBehaviour
    {
        [SerializeField]
        protected List<TabButtonBase> tabButtonList;
        public List<TabButtonBase> TabButtonList => tabButtonList;

        protected TabButtonBase _selectedTabButton;

        private void Awake()
        {
            BuildButtons();
        }

        public virtual void BuildButtons()
        {
            tabButtonList.ForEach(b => b.BuildButton(this));
            ResetButtons();
        }

        public virtual void OnTabEnter(TabButtonBase buttonBase)
        {
        }

        public virtual void OnTabExit(TabButtonBase buttonBase)
        {
        }

        public virtual void OnTabDown(TabButtonBase buttonBase)
        {
        }

        public virtual void OnTabUp(TabButtonBase buttonBase)
        {
        }

        public virtual void OnTabClicked(TabButtonBase buttonBase)
        {
            // Unity's bool conversion skips this when nothing is selected or the object was
            // destroyed; clicking the selected tab again closes and then reopens its page.
            if (_selectedTabButton) _selectedTabButton.DeActiveButton();
            _selectedTabButton = buttonBase;
            buttonBase.ActivateButton();
        }

        /// <summary>
        /// No tab is selected and every page is closed.
        /// </summary>
        public virtual void ResetButtons()
        {
            tabButtonList.ForEach(b => b.DeActiveButton());
            _selectedTabButton = null;
        }
    }
}
