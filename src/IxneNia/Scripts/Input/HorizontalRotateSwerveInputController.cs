/*
 * Carries inspector-set tuning values for an IInputController component and publishes four of them
 * as read-only properties, with touch handlers in two shapes: one taking a screen position and one
 * taking a sender with TouchEventArgs.
 */
using UnityEngine;
using _IxneNia.Scripts.Input;
using _IxneNia.Scripts.Managers;

namespace IxneNia.Scripts.Input
{
    public class HorizontalRotateSwerveInputController : MonoBehaviour, IInputController
    {
        #region SERIALIZED_PARAMS

        /// <summary>
        /// The Range attribute bounds only the inspector slider, so serialized data set another way
        /// can fall outside 10 to 100.
        /// </summary>
        [Range(10, 100)]
        [SerializeField] private float swerveSpeed;
        [Range(0.01f, 1.5f)]
        [SerializeField] private float minDistanceToMove;
        [SerializeField] private float minSwerveDistance;
        [SerializeField] private float leftYAngle;
        [SerializeField] private float rightYAngle;
        [SerializeField] private float cameraIdleTime;
        [SerializeField] private Transform targetTransform;

        #endregion
        private InputManager _inputManager;
        private TouchEventArgs _touchEventArgs;
        public bool DisableInput { get; set; }
        public bool TouchStarted { get; set; }
        #region INPUTS
        public void StartTouch(Vector2 arg0)
        {
           
        }
        public void PerformingTouch(Vector2 arg0)
        {
            
        }
        public void EndTouch(Vector2 arg0)
        {
          
        }
        #endregion
        /// <summary>
        /// These getters return the serialized values unchanged, so other scripts can read the
        /// inspector settings but cannot change them.
        /// </summary>
        public float MinDistanceToMove => minDistanceToMove;
        public float MinSwerveDistance => minSwerveDistance;
        /// <summary>
        /// Unlike the getters, CanRotate and the two input flags are public setters that any script
        /// can change.
        /// </summary>
        public bool CanRotate { get; set; }
        private bool _canCountTime;
        public float SwerveSpeed => swerveSpeed;
        public float CameraIdleTime => cameraIdleTime;

        private void Start()
        {

        }
        /// <summary>
        /// This overload matches the sender and TouchEventArgs event shape, beside the Vector2
        /// overloads above.
        /// </summary>
        public void StartTouch(object sender, TouchEventArgs args)
        {
        }

        public void PerformingTouch(object sender, TouchEventArgs args)
        {

        }

        public void EndTouch(object sender, TouchEventArgs args)
        {

        }

        private void OnDisable()
        {
        }
    }
}
