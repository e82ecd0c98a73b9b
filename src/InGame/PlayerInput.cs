using UnityEngine;

namespace obveza.UI.UIPanelControl.Structs
{
    /// <summary>
    /// The primary touch as one state a frame: began, ongoing, ended, or none.
    /// </summary>
    public static class PlayerInput
    {
        public enum TouchState
        {
            None,
            Began,
            Ongoing,
            Ended
        }

        public struct TouchData
        {
            public TouchState State;
            public Vector2 Position;
        }

        public static TouchData PrimaryTouchData => new TouchData
        {
            State = Input.GetMouseButtonDown(0) ? TouchState.Began
                : Input.GetMouseButtonUp(0) ? TouchState.Ended
                : Input.GetMouseButton(0) ? TouchState.Ongoing
                : TouchState.None,
            Position = Input.mousePosition
        };
    }

    /// <summary>
    /// The game's UI state that input checks: the store is open, a touch is on a UI object.
    /// </summary>
    public static class GameStateController
    {
        public static bool isStoreOpen;
        public static bool IsTouchOnUIObject { get; set; }
    }

    /// <summary>
    /// A UI element that may block the touch under it.
    /// </summary>
    public interface IRaycatableUI
    {
        bool CanRaycast { get; }
    }
}
