using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// Marks a cosmetic renderer whose UVs follow the character's colour; those renderers are the
    /// ones moved to the cosmetic's render layer.
    /// </summary>
    public class DynamicUVGenerator : MonoBehaviour
    {
    }
}
