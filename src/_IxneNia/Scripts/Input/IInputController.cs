/*
 * Touch input contract: start, performing and end handlers that take either a Vector2 or a sender
 * with TouchEventArgs, plus settable disable and touch-started flags.
 */
using UnityEngine;

namespace _IxneNia.Scripts.Input
{
    public interface IInputController
    {
        void StartTouch(Vector2 arg0);
        void PerformingTouch(Vector2 arg0);
        void EndTouch(Vector2 arg0);
        void StartTouch(object sender, TouchEventArgs args);
        void PerformingTouch(object sender, TouchEventArgs args);
        void EndTouch(object sender, TouchEventArgs args);

        bool DisableInput { get; set; }
        bool TouchStarted { get; set; }
    }
}
