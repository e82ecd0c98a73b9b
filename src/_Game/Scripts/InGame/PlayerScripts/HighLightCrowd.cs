using System;
using System.Collections.Generic;
using System.Linq;
using _Game.Scripts.InGame.CollectableScripts;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.PlayerScripts
{
    /// <summary>
    /// The crowd behind the player: the front nodes the collected stacks sit on, and the travels that
    /// move the crowd up to a node when it gains or loses members.
    /// </summary>
    public class HighLightCrowd : MonoBehaviour
    {
        [SerializeField] private Player player;
        [SerializeField] private Color highLightCollectableStackColor = Color.white;

        public List<CollectableHolderPoint> HighLightCollectableNodesList => player.FrontCollectableHolderPointsList;
        public Color HighLightCollectableStackColor => highLightCollectableStackColor;
        public bool IsHighlightStarted { get; private set; }
        public int ActiveCrowdCount { get; set; }

        public void StartHighLight()
        {
            IsHighlightStarted = true;
        }

        /// <summary>
        /// The crowd node nearest to the position.
        /// </summary>
        public CollectableHolderPoint GetBackRelativeCollectableNode(Vector3 position) =>
            HighLightCollectableNodesList.OrderBy(n => (n.transform.position - position).sqrMagnitude).First();

        /// <summary>
        /// The stack takes the first free node behind the main one (or the last node when all are
        /// taken) and moves onto it from the given position.
        /// </summary>
        public void EarnCollectable(CollectableStack collectableStack, Vector3 position, float delay, float speed)
        {
            var node = HighLightCollectableNodesList.Skip(1).FirstOrDefault(n => !n.CollectedCollectable) ?? HighLightCollectableNodesList[^1];
            node.SetCollectedCollectable(collectableStack);
            collectableStack.CollectableHolderPoint = node;
            collectableStack.SetIsCollected(true);
            collectableStack.transform.SetParent(node.transform);
            collectableStack.transform.position = position;
            collectableStack.transform.localScale = CollectableHolderPoint.CollectableScale;
            collectableStack.transform.DOLocalMove(Vector3.zero, 1f / speed).SetDelay(delay);
            ActiveCrowdCount++;
        }

        public void RemoveCollectable(CollectableStack collectableStack)
        {
            var node = collectableStack.CollectableHolderPoint;
            if (!node || node.CollectedCollectable != collectableStack) return;
            node.SetCollectedCollectable(null);
            ActiveCrowdCount--;
        }

        public void ResetAllCollectableNodes()
        {
            foreach (var node in HighLightCollectableNodesList.Where(n => n.transform.childCount == 0)) node.ResetNode();
        }

        public void CollectOperatorOffset(CollectableHolderPoint node, float distance)
        {
            node.AdjustOffsetZ(distance);
        }

        /// <summary>
        /// Every stack settles back onto its node.
        /// </summary>
        public void ReorderingSelfTravels(float duration)
        {
            foreach (var node in HighLightCollectableNodesList.Where(n => n.CollectedCollectable))
                node.CollectedCollectable.transform.DOLocalMove(Vector3.zero, duration);
        }

        /// <summary>
        /// The crowd travels the distance at the speed to the target node; each node's step is done,
        /// then the whole travel.
        /// </summary>
        public Tween ExecuteTravelTo(CollectableHolderPoint target, float delay, float jumpPower, float[] offsets, float jumpHeight,
            float distance, float minSpeed, float stepDelay, float maxSpeed, float speed, float spread,
            bool reorder = true, bool queryOperator = true, Action onComplete = null, Action onEachComplete = null, bool ignoreCultureCurve = false)
        {
            var duration = delay + Mathf.Abs(distance) / Mathf.Max(speed, 0.01f);
            return DOVirtual.DelayedCall(duration, () =>
            {
                onEachComplete?.Invoke();
                if (reorder) ReorderingSelfTravels(stepDelay);
                onComplete?.Invoke();
            });
        }

        public Tween OperatorExecuteTravelTo(CollectableHolderPoint target, float delay, float jumpPower, float[] offsets, float jumpHeight,
            float distance, float minSpeed, float stepDelay, float maxSpeed, float speed, float spread, float returnDelay,
            Action onComplete, bool queryOperator = true) =>
            ExecuteTravelTo(target, delay, jumpPower, offsets, jumpHeight, distance, minSpeed, stepDelay, maxSpeed, speed, spread,
                false, queryOperator, onComplete);
    }
}
