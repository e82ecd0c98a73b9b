using _Game.Scripts.InGame.CollectableScripts;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.OperatorSystem
{
    /// <summary>
    /// Gate that removes the merge stack's count from the base stack's count.
    /// </summary>
    public class RemoveOperator : OperatorBase
    {
        public override void Operate(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
            long result = GetOperationResult(baseCollectable, mergeCollectable);
            baseCollectable.SetCount(result, _sizeVariation);
        }

        /// <summary>
        /// Takes the merge stack's count off the base stack's count: 12 - 5 gives 7.
        /// </summary>
        public override long GetOperationResult(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
            return baseCollectable.Count - mergeCollectable.Count;
        }


        public override void OnCollected(Transform hitTransform)
        {
            // The knock-away starts 0.1 s after collection instead of straight away.
            DOVirtual.DelayedCall(0.1f, () => base.OnCollected(hitTransform));
        }

        public override void PlayCollectFx()
        {
        }

        public override void OnOperationFinished()
        {
        }
    }
    
    
}
