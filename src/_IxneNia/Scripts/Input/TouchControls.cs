/*
 * Holds two Input System actions on the primary touchscreen touch, a button on its press and a
 * value on its screen position; they report input only between Enable and Disable, which switch
 * both together.
 */
using UnityEngine.InputSystem;

namespace _IxneNia.Scripts.Input
{
    /// <summary>
    /// The touch input actions: Touch is the primary touch's press, Movement its screen position.
    /// </summary>
    public class TouchControls
    {
        /// <summary>
        /// Created once per TouchControls, so separate instances hold separate actions.
        /// </summary>
        public InputActions InputAction { get; } = new InputActions();

        public void Enable()
        {
            InputAction.Touch.Enable();
            InputAction.Movement.Enable();
        }

        public void Disable()
        {
            InputAction.Touch.Disable();
            InputAction.Movement.Disable();
        }

        public class InputActions
        {
            public InputAction Touch { get; } = new InputAction("Touch", InputActionType.Button, "<Touchscreen>/primaryTouch/press");
            public InputAction Movement { get; } = new InputAction("Movement", InputActionType.Value, "<Touchscreen>/primaryTouch/position");
        }
    }
}
