/*
 * Eases this object toward the inspector-assigned player's first or last point on every physics
 * step, closing a followSpeed times fixed-step share of the gap each time.
 */
namespace _Game.Scripts.InGame.CollectableScripts {
    using _Game.Scripts.InGame.PlayerScripts;
    using MoreMountains.Tools;
    using UnityEngine;

    public class CollectablePoint : MonoBehaviour {
        [SerializeField] private Player player;
        [SerializeField] private float followSpeed;
        [SerializeField] private bool isFirst;

        private void FixedUpdate() {
            transform.position = Vector3.Lerp(transform.position,
                isFirst ? player.FirstPoint.position : player.LastPoint.position, followSpeed * Time.deltaTime);
        }
    }
}
