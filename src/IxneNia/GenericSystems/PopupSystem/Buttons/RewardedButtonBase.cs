using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    /// <summary>
    /// Button for rewarded-ad actions.
    /// </summary>
    public class RewardedButtonBase : PopupButtonBase
    {
        //This class is created for making rewarded buttons
    }
}
