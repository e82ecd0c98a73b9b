/*
 * Obstacle that reacts to trigger contact. A player contact stuns the player for this obstacle's
 * stun value plus a level-supplied amount, and can take the obstacle out of play. A collectable
 * tray contact, when throwing is enabled, strips the stack's base and starts its destroy sequence
 * after a level-supplied delay. The player branch runs at most once per instance. Once disabled,
 * the obstacle ignores all triggers while disableOnHit is set.
 */
using System.Collections;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.OperatorSystem;
using _Game.Scripts.InGame.PlayerScripts;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.Obstacles
{
    public class SolidObstacle : MonoBehaviour
    {
        [SerializeField] private bool canStun;

        [SerializeField] private float stunValue;

        [SerializeField] private bool disableOnHit;

        [SerializeField] private Animator animator;

        [SerializeField] private Transform meshRoot;

        [SerializeField] private bool downOnDisable;

        [SerializeField] private bool canThrow;
        [SerializeField] private bool ignoreMain;

        /// <summary>
        /// Cleared on the first player contact and never reset, so any later player contact is
        /// ignored.
        /// </summary>
        private bool _canHit = true;

        private bool _isDisabled;

        private void OnTriggerEnter(Collider other)
        {
            // _isDisabled is only set inside the disableOnHit branch, so this guard acts only
            // after a disabling hit.
            if (_isDisabled && disableOnHit) return;
            if (other.gameObject.CompareTag("Player"))
            {
                if (!_canHit) return;

                _canHit = false;

                OnPlayerHit(Player);
            }
            else if (other.gameObject.CompareTag("CollectableTray"))
            {
                if (!canThrow) return;

                OnTrayHit(other.transform.parent.GetComponent<CollectableStack>());
            }
        }

        private void OnPlayerHit(Player player)
        {
            var levelStunValue = CurrentLevel.GetSolidObject();
            if (canStun)
                Player.OnStun(true, this.stunValue + levelStunValue);

            if (disableOnHit)
            {
                if (downOnDisable)
                {
                    _isDisabled = true;
                    // Sinks the obstacle instead of hiding its mesh; the animator stays enabled on
                    // this path.
                    StartCoroutine(DownRoutine());
                    return;
                }

                _isDisabled = true;
                animator.enabled = false;
                meshRoot.gameObject.SetActive(false);
            }
        }

        private void OnOperatorHit(OperatorBase operatorBase)
        {
            if (canStun)
                Player.OnStun(true, stunValue);

            operatorBase.HitWrong(transform, false, -0.38f, 0.5f, 1f);
            animator.enabled = false;
            meshRoot.gameObject.SetActive(false);
        }

        private Player Player => Player.Instance;
        private Level CurrentLevel => Level.Instance;

        private void OnTrayHit(CollectableStack collectableStack)
        {
            // With ignoreMain set, the base stack passes through untouched.
            if (ignoreMain && collectableStack.IsBase) return;
            var delay = CurrentLevel.GetSolidObject();
            
            collectableStack.DisableBase();
            collectableStack.OnDestroySequence(delay);
        }

        private IEnumerator DownRoutine()
        {
            // Keeps the starting x and z: after a 0.4 s sink of 2 units and a 1 s wait, the
            // obstacle jumps to y = -500 at its original x and z.
            var pos = transform.localPosition;
            transform.DOLocalMoveY(-2f, 0.4f);
            yield return new WaitForSeconds(1f);
            pos.y = -500;
            transform.localPosition = pos;
        }
    }
}
