/*
 * An upgrade type that adds nothing to UpgradeBase beyond its own Create menu entry.
 */
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    [CreateAssetMenu(fileName = "UpgradeSpeed", menuName = "ScriptableObjects/Upgrades/UpgradeTest")]
    public class UpgradeTest : UpgradeBase
    {

    }
}
