using UnityEngine;

namespace IxneNia.Scripts.AI
{
    /// <summary>
    /// A condition asset of an AIStateMachine; each character gets its own copy.
    /// </summary>
    [CreateAssetMenu]
    public class Condition : ScriptableObject
    {
    }
}
