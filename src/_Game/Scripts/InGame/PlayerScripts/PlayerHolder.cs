using IxneNia.Scripts.Managers;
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
        public float BonusYOffset { get; set; }
        private Vector3 _cameraFollowInitalLocalPos;
        private CameraManager CameraManager => CameraManager.Instance;
        public PlayerForwardMovement ForwardMovement => this.forwardMovement;
        public float BonusStopHeight => this.bonusStopHeight;

        public Transform CameraFollow => this.cameraFollow;

        private void Start()
        {
        }

        /// <summary>
        /// Switches the camera to its running view and starts the run animation before forward
        /// movement is enabled.
        /// </summary>
        public void StartMoving()
        {
            CameraManager.SwitchToRun();

            this.player.PlayerAnimation.Run();
            // Sets the field directly, which is what SetCanMoveForward does.
            forwardMovement.playerCanMoveForward = true;
        }

        public void StopMoving()
        {
        }
    }
}
