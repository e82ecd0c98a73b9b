using _IxneNia.GenericSystems.PopupSystem.ClaimPopup;
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem.UpgradeDisplay
{
    /// <summary>
    /// An upgrade's data shown in a showroom popup, which it knows as its owner.
    /// </summary>
    public class UpgradeDataDisplay : MonoBehaviour
    {
        public PopupShowroomBase PopupShowroomBase { get; set; }
    }

    /// <summary>
    /// An upgrade's picture shown in a showroom popup, which it knows as its owner.
    /// </summary>
    public class UpgradeImage : MonoBehaviour
    {
        public PopupShowroomBase PopupShowroomBase { get; set; }
    }
}
