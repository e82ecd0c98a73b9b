/*
 * Turns touch input into three events, OnStartTouch, OnPerformingTouch and OnEndTouch, all of
 * which pass one shared TouchEventArgs object that each handler updates in place. Two sources feed
 * it: TouchControls input actions (started, performed, canceled) and EnhancedTouch finger
 * callbacks (down, move, up). _touchStarted links the two sources, so whichever of EndTouch or
 * FingerUp runs first ends the touch. Initialize must run before any touch, and the handlers
 * raycast each screen position through Camera.main. DisableInput makes the start, move and end
 * handlers return early.
 */
using _IxneNia.Scripts.Interfaces;
using _IxneNia.Scripts.Input;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.EnhancedTouch;
using Finger = UnityEngine.InputSystem.EnhancedTouch.Finger;
using Touch = UnityEngine.InputSystem.EnhancedTouch.Touch;
using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    public class InputManager : MonoBehaviour,IInitializable
    {
        private TouchControls _touchControls;
        /// <summary>
        /// Created once in Initialize and changed by every handler, so a stored reference shows the
        /// latest touch, not the one its event was raised for.
        /// </summary>
        public TouchEventArgs TouchEventArgs { get; private set; }
        public static InputManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// StartTouch sets this flag, and EndTouch or FingerUp clears it. PerformedTouch ignores
        /// moves while it is false.
        /// </summary>
        private bool _touchStarted;
        private bool _disableInput;
        public bool DisableInput { get => _disableInput; set=> _disableInput = value; }
        

        private bool _isInitialized;
        /// <summary>
        /// Must run before the first touch, because every handler writes to TouchEventArgs, which
        /// is created here.
        /// </summary>
        public void Initialize()
        {
             EnhancedTouchSupport.Enable();
            
            InitializeAndSubscribeInputActionEvents();
            InitializeAndSubscribeEnhancedTouchEvents();

            TouchEventArgs =  new TouchEventArgs();
            _isInitialized = true;
        }


        private void InitializeAndSubscribeInputActionEvents()
        {
            _touchControls = new TouchControls();
            _touchControls.Enable();
            _touchControls.InputAction.Touch.started += StartTouch;
            _touchControls.InputAction.Touch.performed += PerformedTouch;
            _touchControls.InputAction.Touch.canceled += EndTouch;
        }
        
        private void InitializeAndSubscribeEnhancedTouchEvents()
        {
            EnhancedTouchSupport.Enable();

            Touch.onFingerDown += FingerDown;
            Touch.onFingerMove += FingerTouching;
            Touch.onFingerUp += FingerUp;
        }

        
        private void OnDisable()
        {
            // Undoes both subscriptions made in Initialize; DisableInputAction skips the action
            // handlers when Initialize never ran.
            DisableEnhancedTouch();
            DisableInputAction();
        }

        private void DisableEnhancedTouch()
        {
            EnhancedTouchSupport.Disable();
            Touch.onFingerDown -= FingerDown;
            Touch.onFingerMove -= FingerTouching;
            Touch.onFingerUp -= FingerUp;
        }
        
        private void DisableInputAction()
        {
            if (_touchControls != null)
            {
                _touchControls.InputAction.Touch.started -= StartTouch;
                _touchControls.InputAction.Touch.performed -= PerformedTouch;
                _touchControls.InputAction.Touch.canceled -= EndTouch;
            }
        
        }

        public event EventHandler<TouchEventArgs> OnStartTouch;
        public event EventHandler<TouchEventArgs> OnEndTouch;
        public event EventHandler<TouchEventArgs> OnPerformingTouch;

        public void ListenInputStatus(bool status)
        {
            DisableInput = status;
        }

        private void StartTouch(InputAction.CallbackContext context)
        {
            if (DisableInput is true)
                return;
        
            _touchStarted = true;
        
            // The Movement action is read as the screen position. TouchDelta resets to zero, so
            // the first move is measured from this point.
            TouchEventArgs.Position = _touchControls.InputAction.Movement.ReadValue<Vector2>();
            TouchEventArgs.TouchDelta = Vector2.zero;
            TouchEventArgs.Time = Time.time;
            TouchEventArgs.HitUIObject = IsRaycastHittingUIObject(TouchEventArgs.Position);
            Ray ray = Camera.main.ScreenPointToRay(TouchEventArgs.Position);
            // Raycasts up to 1000 units against all layers. On a miss, WorldPosition and
            // ContactPoint keep their values from the previous touch.
            if (Physics.Raycast(ray , out var hit , 1000f)  )
            {
                TouchEventArgs.WorldPosition = hit.point;
                TouchEventArgs.ContactPoint = hit.point;
            }
             OnStartTouch?.Invoke(this,TouchEventArgs);
        }

        private void PerformedTouch(InputAction.CallbackContext context)
        {
            if (_touchStarted is false)
                return;
            
            if (DisableInput is true)
                return;
            
             var performedPosition = _touchControls.InputAction.Movement.ReadValue<Vector2>();
             // Delta is the change since the last reported position: moving from (100, 200) to
             // (130, 240) gives (30, 40).
             TouchEventArgs.TouchDelta = performedPosition - TouchEventArgs.Position;
             TouchEventArgs.Position = performedPosition;
             TouchEventArgs.HitUIObject = IsRaycastHittingUIObject(TouchEventArgs.Position);
             Ray ray = Camera.main.ScreenPointToRay(TouchEventArgs.Position);
             if (Physics.Raycast(ray , out var hit , 1000f)  )
             {
                 TouchEventArgs.ContactPoint = hit.point;
                 TouchEventArgs.WorldPosition = hit.point;
             }
             
             OnPerformingTouch?.Invoke(this,TouchEventArgs);
        }

        private void EndTouch(InputAction.CallbackContext context)
        {
            // Cleared before the disable check so a release during disabled input still ends the
            // touch; a touch that FingerUp has already ended raises no second end.
            if (_touchStarted is false)
                return;
            _touchStarted = false;
            if (DisableInput is true)
                return;
            
            TouchEventArgs.Position = _touchControls.InputAction.Movement.ReadValue<Vector2>();
            TouchEventArgs.Time = Time.time;
            TouchEventArgs.HitUIObject = IsRaycastHittingUIObject(TouchEventArgs.Position);
            Ray ray = Camera.main.ScreenPointToRay(TouchEventArgs.Position);
            // Only layers 0 and 1 (mask 3) count for the end's hit point.
            if (Physics.Raycast(ray, out var hit, 1000f , 3))
            {
                TouchEventArgs.WorldPosition = hit.point;
                TouchEventArgs.ContactPoint = hit.point;
            }
            OnEndTouch?.Invoke(this, TouchEventArgs);
        }

        public void FingerDown(Finger finger)
        {
            // Runs even while DisableInput is set, so PrimaryTouch keeps updating while input is
            // off.
            TouchEventArgs.PrimaryTouch = finger.isActive;
        }

        public void FingerTouching(Finger finger)
        {
            if (DisableInput is true)
                return;
            
            // Raises the same OnPerformingTouch as PerformedTouch but without the _touchStarted
            // check, so moves reach subscribers even when no touch has started.
            TouchEventArgs.TouchDelta = finger.screenPosition - TouchEventArgs.Position;
            TouchEventArgs.Position = finger.screenPosition;
            TouchEventArgs.HitUIObject = IsRaycastHittingUIObject(TouchEventArgs.Position);
            Ray ray = Camera.main.ScreenPointToRay(TouchEventArgs.Position);
            if (Physics.Raycast(ray , out var hit , 1000f)  )
            {
                TouchEventArgs.ContactPoint = hit.point;
                TouchEventArgs.WorldPosition = hit.point;
            }
             
            OnPerformingTouch?.Invoke ( this, TouchEventArgs);
        }

        public void FingerUp
            (Finger finger)
        {
            // Elapsed time is Time.time minus the touch start time; the end event fires when the
            // touch lasted at least 0.25 seconds or moved at least 100 pixels, e.g. a 60 by 80
            // pixel drag is 100 and counts. A touch EndTouch has already ended, or one lifted while
            // input is disabled, raises none.
            if (DisableInput is true || _touchStarted is false)
                return;
            // Elapsed time is in seconds, and a touch older than 1000 seconds raises no end.
            if (Time.time - (float)finger.currentTouch.startTime <= 1000f)
            {
                if ( Time.time - 
                     (float)finger.currentTouch.startTime >= 0.25f || 
                     (float)Math.Sqrt(((double)finger.currentTouch.screenPosition.x - 
                                      (double)finger.currentTouch.startScreenPosition.x) * 
                                      ( (double)finger.currentTouch.screenPosition.x- 
                                       (double)finger.currentTouch.startScreenPosition.x) + ((double)finger.currentTouch.screenPosition.y 
                                                                                             - (double)finger.currentTouch.startScreenPosition.y) * 
                                      ((double)finger.currentTouch.screenPosition.y- (double)finger.currentTouch.startScreenPosition.y)) >= 100)
                {
                    // Unlike EndTouch, this path leaves Time, WorldPosition and ContactPoint
                    // unchanged, so they keep the values from the last start or move.
                    Vector2 screenPosition = finger.currentTouch.screenPosition;
                    _touchStarted = false;
                    
                    TouchEventArgs.Position = screenPosition;
                    TouchEventArgs.HitUIObject = IsRaycastHittingUIObject(TouchEventArgs.Position);
                    
                    OnEndTouch?.Invoke(this, TouchEventArgs);
                }
            }
        }
        
        /// <summary>
        /// Returns true only when some UI object under the point has a Breakable component, and the
        /// loop stops at the first match. With no EventSystem, or no such object, it returns false.
        /// </summary>
        private bool IsRaycastHittingUIObject(Vector2 position)
        {
            bool insecableCaseHit = default;
            if (EventSystem.current != null)
            {
                m_PointerData = new PointerEventData(EventSystem.current)
                {
                    position = position
                };

                // A new pointer data object and a new result list are made on each call, so these
                // fields hold only the latest call's data.
                m_RaycastResults = new List<RaycastResult>();
                EventSystem.current.RaycastAll(m_PointerData, m_RaycastResults);

                for (int i = 0; i < m_RaycastResults.Count; i++)
                {
                    insecableCaseHit = m_RaycastResults[i].gameObject.GetComponent<Breakable>() !=
                                       null;
                    if (insecableCaseHit == true)
                        break;
                }
            }

            return insecableCaseHit;
        }
        


        private PointerEventData m_PointerData;
        private List<RaycastResult> m_RaycastResults;
    }
}
