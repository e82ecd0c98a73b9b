using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// One IO level's data asset, as the level catalogue lists it.
    /// </summary>
    public class IOLevelData : ScriptableObject
    {
    }
}
