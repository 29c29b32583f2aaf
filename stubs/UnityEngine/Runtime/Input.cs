// Engine stand-in (replaces Unity's UnityEngine): Input whose key, button and mouse state the start program sets (SetKey, SetMouseButton, SetMousePosition).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum TouchType
    {
        Direct,
        Indirect,
        Stylus
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> DownAt = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> UpAt = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        /// <summary>
        /// No touches are ever reported, so touches is always empty.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static bool anyKey => Held.Count > 0;
        public static bool anyKeyDown => DownAt.Values.Any(f => f == Time.frameCount);

        /// <summary>
        /// Unity's Input has no such setter. A change is stamped with the next frame number, so
        /// GetKeyDown or GetKeyUp is true during that one frame only, and setting a key to the
        /// state it already has is ignored.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down == Held.Contains(key))
            {
                return;
            }
            if (down)
            {
                Held.Add(key);
                DownAt[key] = Time.frameCount + 1;
            }
            else
            {
                Held.Remove(key);
                UpAt[key] = Time.frameCount + 1;
            }
        }

        internal static void Reset()
        {
            Held.Clear();
            DownAt.Clear();
            UpAt.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }

        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);

        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        /// <summary>
        /// The delta stays until set again, whereas Unity reports scroll for a single frame.
        /// </summary>
        public static void SetMouseScrollDelta(Vector2 delta) => mouseScrollDelta = delta;

        public static bool GetKey(KeyCode key) => Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => DownAt.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => UpAt.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static Touch GetTouch(int index) => touches[index];
    }
}
