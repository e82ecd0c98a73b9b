// Stand-in for Unity's input: one touch/mouse state that the host sets, read by the legacy Input class, the Input System's actions and EnhancedTouch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    /// <summary>
    /// Only these few keys are defined in this stub, while Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { None = 0, Space = 32, Escape = 27, Return = 13, A = 97, D = 100, R = 114, S = 115, W = 119, Mouse0 = 323 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition => position;
        public Vector2 deltaPosition { get; set; }
        public float deltaTime => Time.deltaTime;
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// The one pointer. The host queues presses, moves and releases; each frame takes one queued change at its start,
    /// so a press is "down this frame" for exactly one frame.
    /// </summary>
    public static class Pointer
    {
        private static readonly Queue<(char kind, Vector2 pos)> Pending = new Queue<(char, Vector2)>();
        public static bool Pressed { get; private set; }
        public static bool PressedThisFrame { get; private set; }
        public static bool ReleasedThisFrame { get; private set; }
        public static bool MovedThisFrame { get; private set; }
        public static Vector2 Position { get; private set; }
        public static Vector2 Delta { get; private set; }
        public static Vector2 StartPosition { get; private set; }
        public static float StartTime { get; private set; }
        public static event Action Changed;

        public static void Press(Vector2 p) => Pending.Enqueue(('p', p));
        public static void Move(Vector2 p) => Pending.Enqueue(('m', p));
        public static void Release() => Pending.Enqueue(('r', default));
        public static bool HasPending => Pending.Count > 0;

        static Pointer()
        {
            Engine.BeforeFrame += Apply;
            Engine.OnReset += () => { Pending.Clear(); Pressed = PressedThisFrame = ReleasedThisFrame = MovedThisFrame = false; Delta = Vector2.zero; };
        }

        /// <summary>Makes sure the pointer listens to the frames before the first input arrives.</summary>
        public static void Init() { }

        private static void Apply()
        {
            PressedThisFrame = ReleasedThisFrame = MovedThisFrame = false;
            Delta = Vector2.zero;
            if (Pending.Count == 0) return;
            var (kind, pos) = Pending.Dequeue();
            switch (kind)
            {
                case 'p':
                    if (Pressed) return;
                    Pressed = PressedThisFrame = true; Position = StartPosition = pos; StartTime = Time.time;
                    break;
                case 'm':
                    if (!Pressed) return;
                    Delta = pos - Position; Position = pos; MovedThisFrame = true;
                    break;
                default:
                    if (!Pressed) return;
                    Pressed = false; ReleasedThisFrame = true;
                    break;
            }
            Changed?.Invoke();
        }
    }

    public static class Input
    {
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && Pointer.PressedThisFrame;
        public static bool GetMouseButton(int button) => button == 0 && (Pointer.Pressed || Pointer.ReleasedThisFrame);
        public static bool GetMouseButtonUp(int button) => button == 0 && Pointer.ReleasedThisFrame;
        public static Vector3 mousePosition => Pointer.Position;
        public static int touchCount => Pointer.Pressed || Pointer.ReleasedThisFrame ? 1 : 0;
        /// <summary>
        /// The index is ignored, and the one pointer is returned even when touchCount is 0, unlike
        /// Unity, which throws for an index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch
        {
            fingerId = 0, position = Pointer.Position, deltaPosition = Pointer.Delta, tapCount = 1,
            phase = Pointer.PressedThisFrame ? TouchPhase.Began : Pointer.ReleasedThisFrame ? TouchPhase.Ended : Pointer.MovedThisFrame ? TouchPhase.Moved : TouchPhase.Stationary
        };
        public static Touch[] touches => touchCount == 0 ? Array.Empty<Touch>() : new[] { GetTouch(0) };
        /// <summary>
        /// Always false for every key in this stub, unlike Unity, which reports the keys held down.
        /// </summary>
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && Pointer.PressedThisFrame;
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Mouse0 && Pointer.ReleasedThisFrame;
        /// <summary>
        /// Only a pointer press counts here, whereas Unity's anyKeyDown also turns true for
        /// keyboard keys.
        /// </summary>
        public static bool anyKeyDown => Pointer.PressedThisFrame;
        /// <summary>
        /// Only Mouse X and Mouse Y move, as the pointer delta divided by 20, and GetAxisRaw
        /// returns the same value; in Unity, axes such as Horizontal follow the keyboard, and their
        /// raw form skips smoothing.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse X" ? Pointer.Delta.x / 20f : axis == "Mouse Y" ? Pointer.Delta.y / 20f : 0f;
        public static float GetAxisRaw(string axis) => GetAxis(axis);
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    /// <summary>An action bound to the one pointer: a path with "position" gives its position, any other path is its press.</summary>
    public class InputAction
    {
        private static readonly List<InputAction> Enabled = new List<InputAction>();
        public string name { get; }
        public InputActionType type { get; }
        public string binding { get; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        static InputAction() { Pointer.Changed += Dispatch; Engine.OnReset += () => Enabled.Clear(); }

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name; this.type = type; this.binding = binding ?? "";
        }

        private bool IsPosition => binding.Contains("position", StringComparison.OrdinalIgnoreCase);
        public void Enable() { if (enabled) return; enabled = true; phase = InputActionPhase.Waiting; Enabled.Add(this); }
        public void Disable() { enabled = false; phase = InputActionPhase.Disabled; Enabled.Remove(this); }
        public void Dispose() => Disable();

        public T ReadValue<T>() where T : struct
        {
            object v = IsPosition ? (object)Pointer.Position : (Pointer.Pressed ? 1f : 0f);
            if (typeof(T) == typeof(Vector2)) v = IsPosition ? Pointer.Position : Vector2.zero;
            if (typeof(T) == typeof(bool)) v = Pointer.Pressed;
            return v is T t ? t : default;
        }

        public bool WasPressedThisFrame() => !IsPosition && Pointer.PressedThisFrame;
        public bool WasReleasedThisFrame() => !IsPosition && Pointer.ReleasedThisFrame;
        public bool IsPressed() => Pointer.Pressed;

        private static void Dispatch()
        {
            foreach (var a in Enabled.ToList())
            {
                var ctx = new CallbackContext(a);
                if (a.IsPosition)
                {
                    if (Pointer.PressedThisFrame || Pointer.MovedThisFrame) { a.phase = InputActionPhase.Performed; a.started?.Invoke(ctx); a.performed?.Invoke(ctx); }
                    continue;
                }
                if (Pointer.PressedThisFrame) { a.phase = InputActionPhase.Started; a.started?.Invoke(ctx); a.phase = InputActionPhase.Performed; a.performed?.Invoke(ctx); }
                else if (Pointer.ReleasedThisFrame) { a.phase = InputActionPhase.Canceled; a.canceled?.Invoke(ctx); a.phase = InputActionPhase.Waiting; }
            }
        }

        public readonly struct CallbackContext
        {
            public InputAction action { get; }
            public CallbackContext(InputAction action) { this.action = action; }
            public InputActionPhase phase => action.phase;
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public double time => Time.time;
            public T ReadValue<T>() where T : struct => action.ReadValue<T>();
            public bool ReadValueAsButton() => Pointer.Pressed;
        }
    }
}

namespace UnityEngine.InputSystem.EnhancedTouch
{
    public static class EnhancedTouchSupport
    {
        public static bool enabled { get; private set; }
        public static void Enable() => enabled = true;
        public static void Disable() => enabled = false;
    }

    public class Finger
    {
        internal static readonly Finger Primary = new Finger();
        public int index => 0;
        public bool isActive => Pointer.Pressed;
        public Vector2 screenPosition => Pointer.Position;
        public Touch currentTouch => new Touch();
        public Touch lastTouch => currentTouch;
    }

    public struct Touch
    {
        public static event Action<Finger> onFingerDown;
        public static event Action<Finger> onFingerMove;
        public static event Action<Finger> onFingerUp;

        static Touch()
        {
            Pointer.Changed += () =>
            {
                if (!EnhancedTouchSupport.enabled) return;
                if (Pointer.PressedThisFrame) onFingerDown?.Invoke(Finger.Primary);
                else if (Pointer.MovedThisFrame) onFingerMove?.Invoke(Finger.Primary);
                else if (Pointer.ReleasedThisFrame) onFingerUp?.Invoke(Finger.Primary);
            };
        }

        /// <summary>Makes sure the finger events listen to the pointer.</summary>
        public static void Init() { }
        /// <summary>
        /// Always true here, even for a default instance, unlike Unity, where a default Touch is
        /// not valid.
        /// </summary>
        public bool valid => true;
        public Finger finger => Finger.Primary;
        public Vector2 screenPosition => Pointer.Position;
        public Vector2 startScreenPosition => Pointer.StartPosition;
        public Vector2 delta => Pointer.Delta;
        public double startTime => Pointer.StartTime;
        public double time => Time.time;
        /// <summary>
        /// Fixed at 1 for every touch in this stub, while Unity gives each new touch its own id.
        /// </summary>
        public int touchId => 1;
        public UnityEngine.InputSystem.TouchPhase phase => Pointer.PressedThisFrame ? InputSystem.TouchPhase.Began : Pointer.ReleasedThisFrame ? InputSystem.TouchPhase.Ended : Pointer.MovedThisFrame ? InputSystem.TouchPhase.Moved : InputSystem.TouchPhase.Stationary;
        public static IReadOnlyList<Touch> activeTouches => Pointer.Pressed || Pointer.ReleasedThisFrame ? new[] { new Touch() } : Array.Empty<Touch>();
        public static IReadOnlyList<Finger> activeFingers => Pointer.Pressed ? new[] { Finger.Primary } : Array.Empty<Finger>();
    }
}

namespace UnityEngine.InputSystem
{
    public enum TouchPhase { None, Began, Moved, Ended, Canceled, Stationary }
}
