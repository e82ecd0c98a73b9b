using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    /// <summary>
    /// Button for actions that spend money.
    /// </summary>
    public class PricePopupButton : PopupButtonBase
    {
        //This class created for making money interactive buttons
        public override void OnButtonPressed() => TargetCard.PurchaseWithMoney();
    }
}
