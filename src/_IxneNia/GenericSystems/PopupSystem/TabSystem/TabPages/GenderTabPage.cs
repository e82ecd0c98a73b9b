/*
 * Tab page with no open or close behaviour of its own; it only exposes an inspector-set root
 * transform for spawned cards.
 */
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabButtons;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
namespace _IxneNia.GenericSystems.PopupSystem.TabSystem.TabPages
{
    public class GenderTabPage : TabPageBase
    {
        [SerializeField]
        private Transform cardSpawnRoot;
        public Transform CardSpawnRoot => cardSpawnRoot;
    }
}
