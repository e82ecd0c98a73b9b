/*
 * Adds no behavior; CreateAssetMenu lets this BaseState type be created as an asset.
 */
using IxneNia.Scripts.AI;
using UnityEngine;

namespace IxneNia.Scripts.VisualFsm.AIStates
{
    [CreateAssetMenu]
    public class FsmState : BaseState
    {
    }
}
