using System.Collections.Generic;
using _IxneNia.Extensions;
using _IxneNia.GenericSystems.ActivitySystems;
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabButtons;
using _IxneNia.GenericSystems.SoundSystem;
using _IxneNia.Signals;
using DG.Tweening;
using BrimeZa.PopupSystem;
using UnityEngine;
using DebugLogger = _IxneNia.Debugger.DebugLogger;
namespace _IxneNia.GenericSystems.PopupSystem.TabSystem.TabGroups
{
    /// <summary>
    /// Owns the tab buttons assigned in the inspector. Each button reports its pointer events back
    /// through the OnTab methods.
    /// </summary>
    public class TabGroupBase : MonoBehaviour
    {
        [SerializeField]
        protected List<TabButtonBase> tabButtonList;
        public List<TabButtonBase> TabButtonList => tabButtonList;

        /// <summary>
        /// Protected so subclasses can track which tab is currently selected.
        /// </summary>
        protected TabButtonBase _selectedTabButton;

        /// <summary>
        /// Private, so subclasses cannot override it. A subclass that declares its own Awake hides
        /// this one.
        /// </summary>
        private void Awake()
        {
        }

        public virtual void BuildButtons()
        {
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

        /// <summary>
        /// Every callback takes the button that raised it, so one group can serve many buttons.
        /// </summary>
        public virtual void OnTabClicked(TabButtonBase buttonBase)
        {
        }

        public virtual void ResetButtons()
        {
        }
    }
}
