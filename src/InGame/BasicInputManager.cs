using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Text;
using obveza.UI.UIPanelControl.Structs;

namespace InGame
{
    /// <summary>
    /// Turns the primary touch into begin, continue and end events, dropping a touch whose begin
    /// lands on a UI element that blocks raycasts.
    /// </summary>
    public class BasicInputManager : MonoBehaviour
    { 
        public bool IsInit { get; private set; }
        
        // Bool that is should be used for UI.
        bool IsStoreOpen => GameStateController.isStoreOpen == true;
        
        /// <summary>
        /// TouchBegin is invoked when the user press down to the screen.
        /// </summary>
        [HideInInspector] public UnityEvent<Vector2> TouchBegin;
        
        /// <summary>
        /// TouchContinue is invoked while the user press down to the screen.
        /// </summary>
        [HideInInspector] public UnityEvent<Vector2> TouchContinue;
        
        /// <summary>
        /// TouchEnd is invoked when the user release down to the screen (or when the stop pressing).
        /// </summary>
        [HideInInspector] public UnityEvent<Vector2> TouchEnd;
        
        //Fields
        private PointerEventData m_PointerData;
        private List<RaycastResult> m_RaycastResults;
        private bool m_TouchBegan;
        
        //Methods
        private void Update()
        {            
            //If the touch is in its Began phase.
            if (PlayerInput.PrimaryTouchData.State == PlayerInput.TouchState.Began)
            {
                //Prevent calling this, on UI Object
                if(!GameStateController.IsTouchOnUIObject)
                {
                   
                        // A touch that starts on blocked UI raises no TouchContinue or TouchEnd
                        // either, since those follow only a TouchBegin.
                        if(!IsRaycastHittingUIObject(PlayerInput.PrimaryTouchData.Position))
                        {
                            m_TouchBegan = true;
                            TouchBegin?.Invoke(PlayerInput.PrimaryTouchData.Position);
                        }
                    
                }
            }
            
            //If there is an ongoing touch
            if(m_TouchBegan && PlayerInput.PrimaryTouchData.State == PlayerInput.TouchState.Ongoing)
            {
                //Call our TouchContinue
                TouchContinue?.Invoke(PlayerInput.PrimaryTouchData.Position);
            }
            
            //If the touch is ended
            if(m_TouchBegan && PlayerInput.PrimaryTouchData.State == PlayerInput.TouchState.Ended)
            {
                m_TouchBegan = false;
                TouchEnd?.Invoke(PlayerInput.PrimaryTouchData.Position);
            }
        }
        
        /// <summary>
        /// Returns true only when a hit object has an IRaycatableUI whose CanRaycast is false; hits
        /// without that component never block.
        /// </summary>
        private bool IsRaycastHittingUIObject(Vector2 position)
        {
            //Get all the raycast on our injected context
            if (m_PointerData == null)
                m_RaycastResults = new List<RaycastResult>();
            //Get the pointer position by our input position
            m_PointerData = new PointerEventData(EventSystem.current) { position = position };
            // RaycastAll clears the results list before filling it, so reusing m_RaycastResults
            // across calls leaves no stale hits.
            EventSystem.current.RaycastAll(m_PointerData, m_RaycastResults);
            
            /*
             * Check if our raycast hit an object with the IRaycatableUI implementation
             * What IRaycatableUI is, Is our interface for raycast blockers.
             */
            foreach (var result in m_RaycastResults)
            {
                if (result.gameObject.TryGetComponent(out IRaycatableUI raycatableUI))
                {
                    if (!raycatableUI.CanRaycast)
                    {
                        Debug.Log(new StringBuilder().Append("Raycast hitted: ").Append(result.gameObject.name).Append(" But: ")
                            .Append(raycatableUI.CanRaycast).ToString());
                        // The first blocker found is enough; the remaining hits are not checked.
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
