using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    /// <summary>
    /// Plain button with no behaviour added to the base.
    /// </summary>
    public class DefaultPopupButton : PopupButtonBase
    {
        //This class created for default popup buttons
    }
}
