/*
 * Holds the player's scene references, exposes them to other code as read-only properties, and
 * switches the run on and off. StartMoving puts the camera into its game state, starts the run
 * animation and lets PlayerForwardMovement push the rigidbody. StopMoving turns that off and
 * clears the velocity.
 */
using _Game.Scripts.InGame.Utils;
using _IxneNia.Scripts.CameraSystem;
using _IxneNia.Scripts.Managers;
using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.PlayerScripts
{
    public class PlayerHolder : MonoBehaviour
    {
        [SerializeField] private float bonusStopHeight;
        [SerializeField] private Transform cameraFollow;
        [SerializeField] private PlayerForwardMovement forwardMovement;
        [SerializeField] private float elevateSpeed;
        [SerializeField] private Player player;
        [SerializeField] private HighLightCrowd highLightCrowd;
        [SerializeField] private Renderer meshRenderer;
        [SerializeField] private Animator animatorController;
        [SerializeField] private SkeletonRoot skeletonRoot;
        /// <summary>
        /// Other code reads this through AnimState for use with the animator, and the inspector can
        /// replace the default.
        /// </summary>
        [SerializeField] private string animState = "State";
        [SerializeField] private Transform stunColor;
        [SerializeField] private TrailRenderer trailRenderer;
        [SerializeField] private Transform characterArmor;
        [SerializeField] private Transform followThis;
        [SerializeField] private ParticleSystem smokePs;
        [SerializeField] private ParticleSystem reviveParticle;
        [SerializeField] private ParticleSystem startParticle;
        [SerializeField] private ParticleSystem dustParticle;
        /// <summary>
        /// Other code can set this value, but nothing in this class reads it.
        /// </summary>
        public float BonusYOffset { get; set; }
        private Vector3 _cameraFollowInitialLocalPos;
        private CameraManager CameraManager => CameraManager.Instance;
        public PlayerForwardMovement ForwardMovement => this.forwardMovement;
        public float BonusStopHeight => this.bonusStopHeight;

        public Transform CameraFollow => this.cameraFollow;
        public HighLightCrowd HighLightCrowd => highLightCrowd;
        public Renderer MeshRenderer => meshRenderer;
        public Animator AnimatorController => animatorController;
        public SkeletonRoot SkeletonRoot => skeletonRoot;
        public string AnimState => animState;
        public Transform StunColor => stunColor;
        public TrailRenderer TrailRenderer => trailRenderer;
        public Transform CharacterArmor => characterArmor;
        public Transform FollowThis => followThis;
        public ParticleSystem SmokePs => smokePs;
        public ParticleSystem ReviveParticle => reviveParticle;
        public ParticleSystem StartParticle => startParticle;
        public ParticleSystem DustParticle => dustParticle;

        private void Start()
        {
        }

        public void StartMoving()
        {
            CameraManager.ChangeCameraState(CameraStateHelper.Game);

            this.player.PlayRunAnim();
            // Sets the field directly, with the same effect as SetCanMoveForward(true).
            forwardMovement.playerCanMoveForward = true;
        }

        public void StopMoving()
        {
            // Both steps are needed: zeroing the velocity alone would be overwritten by the next
            // MoveForward call, and disabling movement alone would leave the last velocity on the
            // rigidbody.
            forwardMovement.SetCanMoveForward(false);
            player.Rb.linearVelocity = Vector3.zero;
        }

        /// <summary>
        /// The stun glow goes back to its resting size.
        /// </summary>
        public void ResetNeon()
        {
            // The scale is set at once rather than tweened, replacing whatever size the stun glow
            // had.
            stunColor.localScale = Vector3.one;
        }
    }
}
