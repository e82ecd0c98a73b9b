using UnityEngine;

namespace FSMDef
{
    /// <summary>
    /// The army a formation target belongs to.
    /// </summary>
    public abstract class ArmyBase : MonoBehaviour
    {
    }
}
