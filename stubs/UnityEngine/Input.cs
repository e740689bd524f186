// Stand-in for UnityEngine.Input (Unity engine, not rebuilt): the host or a test queues keys and
// pointer states for the coming frames; the game reads them as keys, mouse and one touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        struct PointerState
        {
            public bool pressed;
            public Vector2 position;
        }

        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Queue<PointerState> queuedPointer = new Queue<PointerState>();
        static PointerState pointer;
        static PointerState previousPointer;

        public static bool multiTouchEnabled { get; set; }

        /// <summary>Presses a key during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            queuedKeys.Add(key);
        }

        /// <summary>Queues the pointer (mouse and touch 0) state of one coming frame.</summary>
        public static void QueuePointer(Vector2 position, bool pressed)
        {
            queuedPointer.Enqueue(new PointerState { pressed = pressed, position = position });
        }

        internal static void Reset()
        {
            queuedKeys.Clear();
            keysDown.Clear();
            queuedPointer.Clear();
            pointer = new PointerState();
            previousPointer = new PointerState();
        }

        internal static void BeginFrame()
        {
            keysDown.Clear();
            keysDown.UnionWith(queuedKeys);
            queuedKeys.Clear();
            previousPointer = pointer;
            if (queuedPointer.Count > 0)
            {
                pointer = queuedPointer.Dequeue();
            }
            else
            {
                pointer.pressed = false;
            }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return keysDown.Count > 0 || GetMouseButtonDown(0); }
        }

        public static Vector3 mousePosition
        {
            get { return new Vector3(pointer.position.x, pointer.position.y, 0f); }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 can ever be pressed here, whereas Unity also reports the right and
            // middle mouse buttons.
            return button == 0 && pointer.pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pointer.pressed && !previousPointer.pressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !pointer.pressed && previousPointer.pressed;
        }

        public static int touchCount
        {
            get { return pointer.pressed || previousPointer.pressed ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            // The index is ignored here, so any index returns the single pointer touch, whereas
            // Unity throws for an index at or past touchCount.
            Touch touch = new Touch();
            touch.position = pointer.pressed ? pointer.position : previousPointer.position;
            if (!pointer.pressed)
            {
                touch.phase = TouchPhase.Ended;
            }
            else if (!previousPointer.pressed)
            {
                touch.phase = TouchPhase.Began;
            }
            else
            {
                touch.phase = pointer.position == previousPointer.position ? TouchPhase.Stationary : TouchPhase.Moved;
            }
            return touch;
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97,
        C = 99,
        D = 100,
        F = 102,
        M = 109,
        P = 112,
        Q = 113,
        S = 115,
        V = 118,
        W = 119,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278
    }
}
