/*
 * Base for tab pages: build, open and close hooks that do nothing unless overridden.
 */
using UnityEngine;
namespace _IxneNia.GenericSystems.PopupSystem.TabSystem.TabPages
{
    public abstract class TabPageBase : MonoBehaviour
    {
        public virtual void BuildPage()
        {
        }

        public virtual void OnPageOpened()
        {
        }

        public virtual void OnPageClosed()
        {
        }
    }
}
