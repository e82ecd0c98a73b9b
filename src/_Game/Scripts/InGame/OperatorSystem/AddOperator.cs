/*
 * Combines two collectable stacks by addition: the merged stack's count is added to the base
 * stack's count, and the sum is written back into the base stack with the size variation inherited
 * from OperatorBase.
 */
using _Game.Scripts.InGame.CollectableScripts;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.OperatorSystem
{
    public class AddOperator : OperatorBase
    {
        public override void Operate(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
            // GetOperationResult only reads both counts, and the base stack changes only through
            // SetCount; for example, counts 3 and 4 give 7.
            long result = GetOperationResult(baseCollectable, mergeCollectable);
            baseCollectable.SetCount(result, _sizeVariation);
        }

        public override long GetOperationResult(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
            long baseValue = baseCollectable.Count;
            long operatorValue = mergeCollectable.Count;
            long finalResult = baseValue + operatorValue;
            return finalResult;
        }

        public override void OnCollected(Transform hitTransform)
        {
        }

        public override void PlayCollectFx()
        {
        
        }

        public override void OnOperationFinished()
        {
        }
    }
}
