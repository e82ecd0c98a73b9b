using TMPro;
using UnityEngine;

namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    /// <summary>
    /// Plain timer button with no behaviour added to its base.
    /// </summary>
    public class DefaultTimerButton : TimerPopupButtonBase
    {
        //This class created for default timer buttons
    }
}
