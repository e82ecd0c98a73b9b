/*
 * Combines two collectable stacks by division: the base stack's count is divided by the merged
 * stack's count, and the quotient replaces the base count through SetCount with the inherited size
 * variation.
 */
using _Game.Scripts.InGame.CollectableScripts;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.OperatorSystem
{
    public class DivideOperator : OperatorBase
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
            // Both operands are long, so the division truncates toward zero before the float cast:
            // 7 and 2 give 3, -7 and 2 give -3, and a merged count of 0 throws
            // DivideByZeroException.
            float finalResult = (float)(baseValue / operatorValue) ;
            return (long)finalResult;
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
