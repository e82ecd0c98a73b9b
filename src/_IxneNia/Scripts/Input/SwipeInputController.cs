/*
 * Turns touch start and end events from InputManager into a swipe direction. A touch counts only
 * if it ends more than MinimumSwipeDistance from its start and within MaximumTime of its start
 * time; its normalized direction must then lie close to one axis. Swipe keeps the last detected
 * direction until another swipe replaces it, and while DisableInput is set, start and end events
 * are ignored.
 */
using _IxneNia.Scripts.Managers;
using UnityEngine;

namespace _IxneNia.Scripts.Input
{
    public class SwipeInputController : MonoBehaviour, IInputController
    {
        /// <summary>
        /// Compared with the distance between raw TouchEventArgs.Position values, so it is in the
        /// same units as those positions.
        /// </summary>
        private const float MinimumSwipeDistance = 0.2f;
        /// <summary>
        /// The largest end-minus-start time that still counts as a swipe; the comparison is
        /// inclusive.
        /// </summary>
        private const float MaximumTime = 0.1f;
        /// <summary>
        /// A normalized direction must have a dot product above this with an axis, which means it
        /// lies within about 25.8 degrees of that axis (acos 0.9).
        /// </summary>
        private const float DirectionThreshold = 0.9f;

        private Vector2 _endPos;
        private float _endTime;
        
        private Vector2 _startPos;
        private float _startTime;

        
        private InputManager _inputManager;
        public bool DisableInput { get; set; }
        public bool TouchStarted { get; set; }

        public void StartTouch(Vector2 arg0)
        {

        }

        public void PerformingTouch(Vector2 arg0)
        {
            
        }

        public void EndTouch(Vector2 arg0)
        {
            
        }

        /// <summary>
        /// Holds the last detected swipe; a touch that fails the checks leaves it unchanged.
        /// </summary>
        public SwipeType Swipe { get; private set; }

        public enum SwipeType
        {
            Left, Right, Up, Down
        }
        
        // Start is called before the first frame update
        private void Start()
        {
            _inputManager = InputManager.Instance;
            _inputManager.OnStartTouch += StartTouch;
            _inputManager.OnPerformingTouch += PerformingTouch;
            _inputManager.OnEndTouch += EndTouch;
        }

        private void OnEnable()
        {
            // Start subscribes the first time; a later enable subscribes again what OnDisable removed.
            if (_inputManager != null) Start();
        }


        public void StartTouch(object sender, TouchEventArgs args)
        {
            if (DisableInput) return;

            _startPos = args.Position;
            _startTime = args.Time;
            TouchStarted = true;
        }

        public void PerformingTouch(object sender, TouchEventArgs args)
        {
        }

        public void EndTouch(object sender, TouchEventArgs args)
        {
            if (DisableInput) return;

            _endPos = args.Position;
            _endTime = args.Time;

            // An end with no recorded start detects nothing, and the flag is cleared after each
            // handled end, so one start yields at most one swipe.
            if (TouchStarted) DetectSwipe();
            TouchStarted = false;
        }

        private void OnDisable()
        {
            _inputManager.OnStartTouch -= StartTouch;
            _inputManager.OnPerformingTouch -= PerformingTouch;
            _inputManager.OnEndTouch -= EndTouch;
        }
        private void DetectSwipe()
        {
            // Example: a start at (0,0) at time 1.00 and an end at (0.3,0) at time 1.05 pass both
            // checks; the same path taking 0.2 fails.
            if (!(Vector2.Distance(_startPos, _endPos) > MinimumSwipeDistance) ||
                !(_endTime - _startTime <= MaximumTime)) return;
            Debug.DrawLine(_startPos,_endPos,Color.red,.5f);
            Vector3 direction = _endPos - _startPos;
            Vector2 direction2D = new Vector2(direction.x, direction.y).normalized;
            SwipeDirection(direction2D);
        }

        private void SwipeDirection(Vector2 dir)
        {
            // Vertical axes are tested first. For example, (0.3,0.954) has a dot product of 0.954
            // with up, so it is Up; (0.6,0.8) matches no axis and leaves Swipe unchanged.
            if (Vector2.Dot(Vector2.up, dir) > DirectionThreshold)
            {
                //Up Swipe
                Swipe = SwipeType.Up;
            }
            else if (Vector2.Dot(Vector2.up, dir) < -DirectionThreshold)
            {
                //Down Swipe
                Swipe = SwipeType.Down;
            }            
            else if (Vector2.Dot(Vector2.right, dir) > DirectionThreshold)
            {
                //Right Swipe
                Swipe = SwipeType.Right;
            }
            else if (Vector2.Dot(Vector2.right, dir) < -DirectionThreshold)
            {
                //Left Swipe
                Swipe = SwipeType.Left;
            }
        }
    }
}
