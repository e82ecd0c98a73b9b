/*
 * Drives the player forward through its rigidbody and reports the first tap. Start subscribes
 * MoveStarted to the input manager's touch-start event, and OnDisable removes it. The first touch
 * that does not hit UI raises the first-tap event once, and every touch asks for gesture arrows.
 * While playerCanMoveForward is set, each physics step eases the current speed toward the ceiling
 * plus the upgrade bonus and writes the result as forward velocity.
 */
using _IxneNia.Scripts.Input;
using _Game.Scripts.Managers;
using IxneNia.Scripts.Input;
using _IxneNia.Scripts.Managers;
using DG.Tweening;
using UnityEngine;
using static _Game.Scripts.Managers.LevelManager;

namespace _Game.Scripts.InGame.PlayerScripts
{
    public class PlayerForwardMovement : MonoBehaviour
    {
        [SerializeField] private float forwardSpeed;
        private bool IsInputDisabled { get; set; }
        private UIManager UiManager => UIManager.Instance;
        private InputManager inputManager => InputManager.Instance;
        private Player player => Player.Instance;
        private HorizontalSwerveInputController horizontalSwerveInputController => player.SwerveInputController;
        public bool playerCanMoveForward;
        private float currentMoveSpeed = default;
        private float maxMoveSpeed = 52f;
        private TouchEventArgs touchEventArgs;
        private bool IsFirstTouchHappened { get; set; }
        private float _backToFrictionSpeed;
        private bool _canBackToZeroFriction;
        private float _friction;
        public float ForwardSpeed => this.forwardSpeed;

        /// <summary>
        /// Speed the player-move-speed upgrade adds on top of the ceiling.
        /// </summary>
        public float ExtraPlayerSpeed { get; set; }

        /// <summary>
        /// Sets the starting point of the easing in MoveForward, so a value of 0 makes the player
        /// accelerate from rest again.
        /// </summary>
        public void SetCurrentSpeed(float value)
        {
            currentMoveSpeed = value;
        }

        /// <summary>
        /// While the player is moving, MoveForward overwrites this value on every physics step with
        /// maxMoveSpeed plus ExtraPlayerSpeed.
        /// </summary>
        public void SetForwardSpeed(float value)
        {
            this.forwardSpeed = value;
        }
        private void Awake()
        {

        }
        private void Start()
        {
            RegisterEvents();
        }

        private void MoveStarted(object sender, TouchEventArgs args) {

            // The first touch off the UI starts the run.
            if (!IsFirstTouchHappened && !args.HitUIObject)
            {
                // The flag keeps later touches from raising the first-tap event again.
                IsFirstTouchHappened = true;
                OnFirstTouch();
            }

            if (EventLibrary.ShowGestureArrows != null)
            {
                EventLibrary.ShowGestureArrows();
            }
        }

        private void FixedUpdate() {

            if(playerCanMoveForward){
                MoveForward();
            }
        }
        

        public void SetCanMoveForward(bool status)
        {
            this.playerCanMoveForward = status;
        }

        private void MoveForward()
        {
           forwardSpeed = maxMoveSpeed + ExtraPlayerSpeed;
           // With a fixed step of 0.02 s the blend factor is 0.1, so speed rising from 0 toward 52
           // goes to 5.2 and then 9.88, closing a tenth of the remaining gap each step.
           currentMoveSpeed = Mathf.Lerp(currentMoveSpeed, forwardSpeed, Time.fixedDeltaTime * 5);

            // The velocity is assigned as a whole, so x and y are reset to 0 on each step, and the
            // forward speed is twice currentMoveSpeed, for example 104 at full speed.
            this.player.Rb.linearVelocity = new Vector3(0, 0, 2f * this.currentMoveSpeed);
        }

        /// <summary>
        /// Returns the target speed, not the eased currentMoveSpeed.
        /// </summary>
        public float GetSpeed()
        {
            return this.forwardSpeed;
        }

        public void SetFriction(float percentile, float backToSpeed, bool backToZeroFriction = true)
        {
        }

        private void BackToFriction()
        {
        }

        private void OnDisable()
        {
            UnregisterEvents();
        }

        private void MovePerforming(object sender, TouchEventArgs args)
        {
        }

        private void MoveReleased(object sender, TouchEventArgs args)
        {
        }

        private void RegisterEvents() {
            inputManager.OnStartTouch += MoveStarted;
        }

        private void UnregisterEvents() {
            inputManager.OnStartTouch -= MoveStarted;
        }

        private void OnFirstTouch() {
            EventLibrary.OnFirstTapHappened?.Invoke();
        }

    }
}
