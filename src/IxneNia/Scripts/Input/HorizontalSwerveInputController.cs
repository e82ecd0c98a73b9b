using UnityEngine;
using _IxneNia.Scripts.Input;
using DG.Tweening;
using System;
using System.Collections;
using _IxneNia.Scripts.Managers;

namespace IxneNia.Scripts.Input
{
    public partial class HorizontalSwerveInputController : MonoBehaviour, IInputController
    {
        #region SERIALIZED_PARAMS
        [Range(10, 100)]
        [SerializeField] private float swerveSpeed;
        [Range(2, 50)]
        [SerializeField] private float minDistanceToMove;
        [SerializeField] private float minSwerveDistance;
        [SerializeField] private float xBound;
        [SerializeField] private LayerMask hitLayerMask;
        [SerializeField] private Transform targetTransform;
        #endregion
        #region calculation params
        private InGame.BasicInputManager _basicInputManager;
        #endregion
        private Vector2 _touchEventPosition;
        public bool DisableInput { get; set; }
        public bool TouchStarted { get; set; }
        private float SwerveSpeed => swerveSpeed;
        private float MinDistanceToMove => minDistanceToMove;
        private float MinSwerveDistance => minSwerveDistance;
        public float XBound => xBound;
        #region SideControlParams
        [SerializeField] private Transform castRoot;
        [SerializeField] private float checkDistance;
        private bool _isHitting, _isLeft;
        private Vector2 _touchVector;
        private bool _allowStart, _allowPerform, _allowEnd;
        [SerializeField] private float maxDistWhenWall;
        #endregion

        /// <summary>
        /// Listens to the scene's touches: the basic input allows a move, the input manager's drag
        /// gives it.
        /// </summary>
        private void Start()
        {
            _basicInputManager = FindObjectOfType<InGame.BasicInputManager>();
            _basicInputManager.TouchBegin.AddListener(AllowStartTouch);
            _basicInputManager.TouchContinue.AddListener(AllowPerformTouch);
            _basicInputManager.TouchEnd.AddListener(AllowEndTouch);
            InputManager.Instance.OnStartTouch += StartTouch;
            InputManager.Instance.OnPerformingTouch += PerformingTouch;
            InputManager.Instance.OnEndTouch += EndTouch;
        }

        private void AllowStartTouch(Vector2 arg)
        {
            _allowStart = true;
        }
        private void AllowPerformTouch(Vector2 arg)
        {
            _allowPerform = true;
        }
        private void AllowEndTouch(Vector2 arg)
        {
            _allowEnd = true;
        }
        private void FixedUpdate()
        {
            // A move is queued only while some touch flag is set and the drag has a nonzero
            // sideways part.
            if ((_allowStart || _allowPerform || _allowEnd) && (_touchVector.x > 0 || _touchVector.x < 0))
            {
                // When _isLeft is set the move starts from XBound on x, otherwise from the origin.
                Vector3 lPos = _isLeft ? new Vector3(XBound, 0.0f, 0.0f) : Vector3.zero;
                StartCoroutine(SideControl(lPos, _touchVector));
            }
            // All flags and the stored delta are cleared after each step, so each queued touch
            // starts at most one move and a drag with no allowed touch (one begun on the UI) is
            // dropped instead of waiting for the next touch.
            _allowStart = false;
            _allowPerform = false;
            _allowEnd = false;
            _touchVector = Vector2.zero;
        }
        public void CheckWall()
        {

        }
        #region INPUTS
        public void StartTouch(Vector2 args)
        {
           
        }
        public void PerformingTouch(Vector2 args)
        {
            
        }
        public void EndTouch(Vector2 args)
        {
        }

        public void StartTouch(object sender, TouchEventArgs args)
        {
            // The target's local position is recorded when a touch begins.
            _touchEventPosition = targetTransform.localPosition;
        }

        public void PerformingTouch(object sender, TouchEventArgs args)
        {
            // Only the latest delta is kept; deltas from several touch events between physics
            // steps are not summed.
            _touchVector = args.TouchDelta;

        }

        public void EndTouch(object sender, TouchEventArgs args)
        {
            // Recorded again when the touch ends, so the next drag is measured from where this one
            // stopped.
            _touchEventPosition = targetTransform.localPosition;
        }

        private void OnDestroy()
        {
            InputManager.Instance.OnStartTouch -= StartTouch;
            InputManager.Instance.OnPerformingTouch -= PerformingTouch;
            InputManager.Instance.OnEndTouch -= EndTouch;
        }

        /// <summary>
        /// A sideways drag moves the target by its share of the screen width times the swerve
        /// speed, within the x bound; drags shorter than the min distance do nothing.
        /// </summary>
        private IEnumerator SideControl(Vector3 startPosition, Vector2 touchVector)
        {
            if (DisableInput || Mathf.Abs(touchVector.x) < MinDistanceToMove) yield break;
            var position = targetTransform.localPosition;
            position.x = Mathf.Clamp(position.x + touchVector.x / Screen.width * SwerveSpeed, -XBound, XBound);
            targetTransform.localPosition = position;
            yield return null;
        }

        #endregion
    }
}
