// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase (Unity 4 API): keys and mouse that the host feeds through EngineHost (touches go through EasyTouch).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key and mouse state comes only from the host, and a key passed to PressKey is down for the
    /// one frame after the next BeginFrame. Only mouse button 0 is tracked, so other buttons always
    /// read false, unlike Unity. touchCount stays zero because the touch array is never filled.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_PendingPress = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        static Vector3 s_MousePosition;
        static bool s_MouseHeldNext;
        static bool s_MouseHeld;
        static bool s_MouseDown;
        static Touch[] s_Touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new UnityException("Index out of bounds.");
            return s_Touches[index];
        }

        // ---- fed by EngineHost ----

        internal static void PressKey(KeyCode key) { s_PendingPress.Add(key); }

        internal static void SetMouse(Vector3 position, bool held)
        {
            s_MousePosition = position;
            s_MouseHeldNext = held;
        }

        /// <summary>A key pressed for the next frame is down during that frame.</summary>
        internal static void BeginFrame()
        {
            s_Down.Clear();
            foreach (KeyCode k in s_PendingPress)
                s_Down.Add(k);
            s_PendingPress.Clear();

            s_MouseDown = s_MouseHeldNext && !s_MouseHeld;
            s_MouseHeld = s_MouseHeldNext;
        }

        internal static void Reset()
        {
            s_PendingPress.Clear();
            s_Down.Clear();
            s_MousePosition = Vector3.zero;
            s_MouseHeldNext = s_MouseHeld = s_MouseDown = false;
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 deltaPosition { get; }
        public TouchPhase phase { get; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324
    }
}
