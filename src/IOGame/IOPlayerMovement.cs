/*
 * Drives the player with a joystick. Update samples the two axes, and FixedUpdate turns them into
 * a flat direction. It then moves the rigidbody by the clamped direction times moveSpeed plus a
 * push-out vector, and turns the body toward that direction. Collision callbacks keep the push-out
 * in step with the contact being touched. EnableMovement and DisableMovement, called from OnEnable
 * and OnDisable, gate movement and hook the first movement to starting the match.
 * SetStartMoveSpeed and FireChangeMoveSpeed both report speed changes through OnChangeMoveSpeed.
 */
using System;
using _Game.Keys;
using IxneNia.Scripts;
using UnityEngine;

namespace IOGame
{
    public class IOPlayerMovement : MonoBehaviour,IVelocityData,IMoveSpeedData
    {
        [SerializeField] private float moveSpeed;
        [SerializeField] private float turnSpeed;
        [SerializeField] private Collider playerCollider;
        /// <summary>
        /// Taken from the game manager's input manager in Awake, so that singleton must exist
        /// before this component wakes.
        /// </summary>
        private Joystick Joystick { get; set; }
        public bool IsPlayerStopped { get; private set; }

        public float MoveSpeed
        {
            get => moveSpeed;
            set => moveSpeed = value;
        }
        public float MaxMoveSpeed { get; set; }
        public float MinMoveSpeed { get; set; }
        public float InitialMoveSpeed { get; private set; }
        public Vector3 Velocity { get; private set; }
        private float _horizontalValue;
        private float _verticalValue;
        private bool _isFirstTouch;
        
        public event MoveInput OnMoveInput;
        
        public event EventHandler<float> OnChangeMoveSpeed;

        public bool ActivateMovement { get; set; }
        
        private Rigidbody _rigidbody;
        private Transform _transform;
        
        [SerializeField] private LayerMask layerMask;
       
        private Vector3 moveDirection;
        public Action OnPlayerStopped;
        public Action OnPlayerStartMoving;
        public delegate void MoveInput();

        private bool _hasCollision;
        private ContactPoint contactPoint;
        
        /// <summary>
        /// Offset added whole to each MovePosition, not scaled by the time step. It is set from the
        /// latest collision contact and reset to zero when any collision ends.
        /// </summary>
        private Vector3 pushOut;
        
        private GameObject contactGameObject;

        private Vector3 joystickDir;

        private bool _inCollision;

        private bool _checkingCollisionExit;
        
        private void Awake()
        {
            ActivateMovement = true;
            _rigidbody = GetComponent<Rigidbody>();

            _transform = transform;
            Joystick = IOGameManager.Instance.inputManager.inputBase;
            MaxMoveSpeed = PublisherExtension.GetRemoteFloat(RemoteKeys.IOPlayerMaxMoveSpeed, DefaultValueKeys.IOPlayerMaxMoveSpeed);
            MinMoveSpeed = PublisherExtension.GetRemoteFloat(RemoteKeys.IOPlayerMinMoveSpeed, DefaultValueKeys.IOPlayerMinMoveSpeed);
        }

        private void OnEnable()
        {
            EnableMovement();
        }
        
        private void OnDisable()
        {
            DisableMovement();
        }

        private void Update()
        {
            _horizontalValue = Joystick.Horizontal;
            _verticalValue = Joystick.Vertical;
        }

        private void FixedUpdate()
        {
            Move();
        }

        private void Move()
        {
            if (!ActivateMovement) return;

            MoveWithJoystick();
        }
        
        /// <summary>
        /// The player's first move starts the match.
        /// </summary>
        private void CheckFirstTouch()
        {
            // _isFirstTouch is never cleared in this class, so StartGame runs at most once per
            // component, even though OnPlayerStartMoving fires on every moving physics step.
            if (_isFirstTouch) return;
            _isFirstTouch = true;
            IOGameManager.Instance.StartGame();
        }

        private void PlayerStop()
        {
            // OnPlayerStopped fires only on the change from moving to stopped. IsPlayerStopped
            // starts false, so the first idle step fires it too.
            if (IsPlayerStopped) return;
            IsPlayerStopped = true;
            OnPlayerStopped?.Invoke();
        }

        /// <summary>
        /// Moves along the joystick direction at the move speed (a half-pushed stick gives half the
        /// speed), plus the push-out from what is being touched, and turns toward the direction.
        /// </summary>
        private void CalculateMovement(Vector3 dir)
        {
            if (dir == Vector3.zero)
            {
                Velocity = Vector3.zero;
                PlayerStop();
                return;
            }

            IsPlayerStopped = false;
            OnPlayerStartMoving?.Invoke();
            OnMoveInput?.Invoke();
            // Example: dir (1,0,1) has length about 1.41, so it is scaled to about (0.71,0,0.71).
            // With moveSpeed 5 that gives a velocity of about (3.5,0,3.5).
            Velocity = Vector3.ClampMagnitude(dir, 1f) * moveSpeed;
            _rigidbody.MovePosition(_transform.position + Velocity * Time.fixedDeltaTime + pushOut);
            _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.LookRotation(dir), turnSpeed * Time.fixedDeltaTime);
        }

        /// <summary>
        /// The start speed falls from MaxMoveSpeed toward MinMoveSpeed as the start number nears the
        /// highest number.
        /// </summary>
        public void SetStartMoveSpeed(int numLevel)
        {
            // Example: Max 10, Min 4, MaxNumLevel 8 and numLevel 2 give t 0.25 and speed 8.5.
            // Mathf.Lerp clamps t, so levels above MaxNumLevel give Min.
            InitialMoveSpeed = Mathf.Lerp(MaxMoveSpeed, MinMoveSpeed, (float)numLevel / IONumberController.Instance.MaxNumLevel);
            FireChangeMoveSpeed(InitialMoveSpeed);
        }

        public void DisableMovement()
        {
            ActivateMovement = false;
            OnPlayerStartMoving -= CheckFirstTouch;
        }
        
        public void EnableMovement()
        {
            ActivateMovement = true;
            // Subscribing on each enable and unsubscribing on each disable keeps a single
            // CheckFirstTouch handler across toggles.
            OnPlayerStartMoving += CheckFirstTouch;
        }
        
        public void FireChangeMoveSpeed(float e)
        {
            MoveSpeed = e;
            OnChangeMoveSpeed?.Invoke(this, e);
        }

        private void MoveWithJoystick()
        {
            joystickDir = Vector3.zero;
            if (_horizontalValue != 0 || _verticalValue != 0)
            {
                joystickDir = (Vector3.forward * _verticalValue);
                joystickDir += (Vector3.right * _horizontalValue);
                CalculateMovement(joystickDir);
            }
            else
            {
                CalculateMovement(Vector3.zero);
            }
        }

        private void OnCollisionStay(Collision collisionInfo)
        {
            // Colliders tagged RemovableObject neither set pushOut nor zero the x velocity.
            if(collisionInfo.collider.CompareTag("RemovableObject"))
                return;
            
            _inCollision = true;
            
            _hasCollision = true;
            
            contactPoint = collisionInfo.GetContact(0);
            
            contactGameObject = collisionInfo.collider.gameObject;

            var collisionPoint = contactPoint.point;

            // Only the first contact is used. dis is the collider's z half-size minus the distance
            // from its transform position to the contact point, e.g. 0.5 − 0.4 = 0.1, applied
            // along the contact normal.
            var myColliderExtents = playerCollider.bounds.extents.z;
            
            var myPosition = playerCollider.transform.position;
            
            var dis = myColliderExtents - Vector3.Distance(collisionPoint,myPosition);
            
            var theDistanceToCollider =  (dis) * contactPoint.normal;

            this.pushOut = theDistanceToCollider;
            
            // Zeroing x lasts only until the next Move call recomputes Velocity.
            Velocity = new Vector3(0, Velocity.y, Velocity.z);
        }

        private void OnCollisionExit(Collision other)
        {
            // Any ending collision, including one with a RemovableObject, clears pushOut even if
            // another contact remains; a later OnCollisionStay sets it again.
            _checkingCollisionExit = true;
            
            SetCollisionExit();

        }
        
        private void SetCollisionExit()
        {
            _checkingCollisionExit = false;
            
            _inCollision = false;
            
            _hasCollision = false;

            pushOut = Vector3.zero;
        }
    }
}
