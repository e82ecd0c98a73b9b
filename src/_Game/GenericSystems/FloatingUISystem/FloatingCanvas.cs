/*
 * Prefab component exposing the serialized text field that FloatingTextManager animates inside the
 * canvas.
 */
using TMPro;
using UnityEngine;

namespace _Game.GenericSystems.FloatingUISystem
{
    public class FloatingCanvas : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI textField;

        public TextMeshProUGUI TextField => textField;
    }
}
