using System;
using UnityEngine;

namespace _IxneNia.Scripts.Input
{
    /// <summary>
    /// One touch sample; swipe detection compares Position and Time between start and end.
    /// </summary>
    public class TouchEventArgs : EventArgs
    {
        public Vector2 Position { get; }
        public float Time { get; }
    }
}
