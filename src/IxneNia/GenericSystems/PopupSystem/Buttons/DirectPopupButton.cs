using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    /// <summary>
    /// Button for actions that do not spend money.
    /// </summary>
    public class DirectPopupButton : PopupButtonBase
    {
        //This class created for making non-money interactive buttons
        public override void OnButtonPressed() => TargetCard.PurchaseDirect();
    }
}
