namespace _Game.Scripts.InGame.CollectableScripts {
    using _Game.Scripts.InGame.PlayerScripts;
    using DesignPatterns.Singleton;
    using MoreMountains.Tools;
    using UnityEngine;

    /// <summary>
    /// Point that trails the player's first or last point and can hold one collected stack.
    /// </summary>
    public class CollectableHolderPoint : MonoBehaviour {
        [SerializeField] private float followSpeed;
        [SerializeField] private bool isFirst;
        [SerializeField] private Direction followDirection;

        private Player Player => InGameManager.Instance.Player;
        public MMFollowTarget FollowTarget { get; private set; }
        public CollectableStack CollectedCollectable { get; private set; }

        public bool IsOperating { get; set; }

        private void Awake() {
            // The follow component is added disabled; enabling it is left to other code.
            FollowTarget = gameObject.AddComponent<MMFollowTarget>();
            FollowTarget.enabled = false;
            FollowTarget.LerpSpeed = followSpeed;
            FollowTarget.OffsetX = 0f;
            FollowTarget.OffsetY = 0f;
            FollowTarget.OffsetZ = 0f;
        }

        public void SetCollectedCollectable(CollectableStack collectableStack) {
            CollectedCollectable = collectableStack;
        }

        /// <summary>
        /// Only the Z offset is adjustable; X and Y stay zero.
        /// </summary>
        public void AdjustOffsetZ(float value) {
            FollowTarget.OffsetZ = value;
        }

        /// <summary>
        /// Uses Time.deltaTime inside FixedUpdate, which there equals the fixed step. Example:
        /// followSpeed 10 with step 0.02 closes 20% of the gap per tick.
        /// </summary>
        private void FixedUpdate() {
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
