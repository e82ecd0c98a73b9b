/*
 * Makes a scene node chase the player and keeps a static registry of every node, whose list order
 * gives each node's index. Awake adds a disabled MMFollowTarget with zero offsets, drops dead
 * entries and appends the node, and OnDestroy takes it out again. A node holds one collected stack
 * and an operating flag, and ResetNode clears both and sets the follow Z offset back to zero.
 */
namespace _Game.Scripts.InGame.CollectableScripts {
    using System.Collections.Generic;
    using System.Linq;
    using _Game.Scripts.InGame.PlayerScripts;
    using MoreMountains.Tools;
    using UnityEngine;

    public class CollectableHolderPoint : MonoBehaviour {
        [SerializeField] private float followSpeed;
        [SerializeField] private bool isFirst;
        [SerializeField] private Direction followDirection;

        private Player Player => Player.Instance;

        /// <summary>
        /// Every node in the scene in creation order, which is their order under their parent.
        /// </summary>
        public static List<CollectableHolderPoint> NodeListPerIndex { get; } = new List<CollectableHolderPoint>();
        /// <summary>
        /// Builds a fresh array on every read, in list order.
        /// </summary>
        public static Transform[] PlayersTransformsList => NodeListPerIndex.Select(n => n.transform).ToArray();
        public static Vector3 CollectableScale => Vector3.one;
        /// <summary>
        /// Linear search that gives -1 once the node has left the list.
        /// </summary>
        public int InListPositionIndex => NodeListPerIndex.IndexOf(this);
        public MMFollowTarget FollowTarget { get; private set; }
        public CollectableStack CollectedCollectable { get; private set; }

        public bool IsOperating { get; set; }

        private void Awake() {
            FollowTarget = gameObject.AddComponent<MMFollowTarget>();
            // Created disabled, so it moves nothing until something enables it.
            FollowTarget.enabled = false;
            FollowTarget.LerpSpeed = followSpeed;
            FollowTarget.OffsetX = 0f;
            FollowTarget.OffsetY = 0f;
            FollowTarget.OffsetZ = 0f;
            // Destroyed nodes test false under Unity's overloaded bool, so stale entries are
            // purged before appending, which keeps the indices dense.
            NodeListPerIndex.RemoveAll(node => !node);
            NodeListPerIndex.Add(this);
        }

        private void OnDestroy() {
            NodeListPerIndex.Remove(this);
        }

        /// <summary>
        /// The node is free again and back at its own place.
        /// </summary>
        public void ResetNode() {
            CollectedCollectable = null;
            IsOperating = false;
            AdjustOffsetZ(0f);
        }

        /// <summary>
        /// Inactive pieces under the node are removed, then the node is reset when it is left empty.
        /// </summary>
        public void ResetAllInactiveAndRemoveChilds() {
            foreach (Transform child in transform)
                if (!child.gameObject.activeSelf) Destroy(child.gameObject);
            // A destroyed stack also tests false here, so the node resets as if it were empty.
            if (!CollectedCollectable) ResetNode();
        }

        public void SetCollectedCollectable(CollectableStack collectableStack) {
            CollectedCollectable = collectableStack;
        }

        public void AdjustOffsetZ(float value) {
            FollowTarget.OffsetZ = value;
        }

        private void FixedUpdate() {
            // In FixedUpdate Time.deltaTime is the fixed step, so with followSpeed 10 and a 0.02 s
            // step each step covers 20% of the remaining gap; Lerp clamps t at 1, so a product of
            // 1 or more snaps straight onto the point.
            transform.position = Vector3.Lerp(transform.position,
                isFirst ? Player.FirstPoint.position : Player.LastPoint.position, followSpeed * Time.deltaTime);
        }

        private enum Direction {
            X,
            Y,
            Z
        }
    }
}
