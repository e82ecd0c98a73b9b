using _Game.Scripts.InGame.CollectableScripts;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.OperatorSystem
{
    public class RemoveOperator : OperatorBase
    {
        public override void Operate(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
        }

        public override long GetOperationResult(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
            return default;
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
