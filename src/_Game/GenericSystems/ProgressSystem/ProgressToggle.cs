/*
 * Exposes one part marker's serialized Toggle and check Image so that ProgressManager can set its
 * checked state and sprites.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace _Game.GenericSystems.ProgressSystem
{
    public class ProgressToggle : MonoBehaviour
    {
        [SerializeField] private Toggle toggle;
        [SerializeField] private Image toggleCheckImage;

        public Image ToggleCheckImage => toggleCheckImage;
        public Toggle Toggle => toggle;
    }
}
