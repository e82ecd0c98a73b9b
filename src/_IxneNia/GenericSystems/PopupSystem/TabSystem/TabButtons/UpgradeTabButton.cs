/*
 * Tab button that swaps its Button's image between two inspector sprites as the tab is activated
 * or deactivated, after the base has shown or hidden the page.
 */
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabGroups;
using _IxneNia.GenericSystems.UpgradeSystem;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
namespace _IxneNia.GenericSystems.PopupSystem.TabSystem.TabButtons
{
    public class UpgradeTabButton : TabButtonBase
    {
        [Header(nameof(UpgradeTabButton))]
        [SerializeField]
        private Sprite activeSprite;

        [SerializeField]
        private Sprite deActiveSprite;

        public override void ActivateButton()
        {
            base.ActivateButton();
            // Button comes from BuildButton, so that must have run.
            Button.image.sprite = activeSprite;
        }

        public override void DeActiveButton()
        {
            base.DeActiveButton();
            Button.image.sprite = deActiveSprite;
        }
    }
}
