/*
 * Adds a showroom slot to claim popups by copying a given object under a set parent and keeping
 * the latest copy. It gives the copy's upgrade display and image components a back-reference to
 * this popup. Those components can then reach the popup that shows them.
 */
using _IxneNia.GenericSystems.GenericHelpers;
using _IxneNia.GenericSystems.PopupSystem.ClaimPopup;
using _IxneNia.GenericSystems.UpgradeSystem.UpgradeDisplay;
using UnityEngine;
using UnityEngine.UI;

namespace _IxneNia.GenericSystems.PopupSystem.ClaimPopup
{
    public abstract class PopupShowroomBase : PopupClaimBase
    {
        [Header("Showroom Popup Ref")] [SerializeField]
        protected Transform showRoomObjectSpawnParent;

        protected GameObject SpawnedShowRoomObject;
        
        public virtual void SetShowroom(GameObject showRoomObject)
        {
            // With instantiateInWorldSpace true, the copy keeps the source object's world
            // position, rotation and scale instead of taking the parent's local space.
            GameObject popupShowRoom =
                Instantiate(showRoomObject, showRoomObjectSpawnParent, true);

            // Copying the source name drops the "(Clone)" suffix Unity adds, so the copy can be
            // found by the same name.
            popupShowRoom.name = showRoomObject.name;

            SpawnedShowRoomObject = popupShowRoom;

            // GetComponent only looks on the copy's root object, not on its children.
            UpgradeDataDisplay upgradeDataDisplay = popupShowRoom.GetComponent<UpgradeDataDisplay>();
            if (upgradeDataDisplay != null)
            {
                upgradeDataDisplay.PopupShowroomBase = this;
            }
            
            UpgradeImage upgradeImage = popupShowRoom.GetComponent<UpgradeImage>();
            if (upgradeImage != null)
            {
                upgradeImage.PopupShowroomBase = this;
            }
        }
    }
}
