using System;
using UnityEngine;

namespace _IxneNia.Scripts.Input
{
    /// <summary>
    /// One touch sample; swipe detection compares Position and Time between start and end.
    /// </summary>
    public class TouchEventArgs : EventArgs
    {
        public Vector2 Position { get; set; }
        public float Time { get; set; }
        public bool HitUIObject { get; set; }
        public Vector3 WorldPosition { get; set; }
        public Vector3 ContactPoint { get; set; }
        public bool PrimaryTouch { get; set; }
        /// <summary>
        /// How far the touch moved since the previous sample, in screen pixels.
        /// </summary>
        public Vector2 TouchDelta { get; set; }
    }
}
