/*
 * Combines two collectable stacks by multiplication: the product of both counts replaces the base
 * stack's count through SetCount with the inherited size variation.
 */
using _Game.Scripts.InGame.CollectableScripts;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.OperatorSystem
{
    public class MultiplyOperator : OperatorBase
    {
        public override void Operate(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
            long result = GetOperationResult(baseCollectable, mergeCollectable);
            baseCollectable.SetCount(result, _sizeVariation);
        }

        public override long GetOperationResult(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
            long baseValue = baseCollectable.Count;
            long operatorValue = mergeCollectable.Count;

            // For example, 3 and 4 give 12; a merged count of 0 sets the base count to 0, and a
            // merged count of 1 leaves it unchanged.
            long finalResult = baseValue * operatorValue;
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
