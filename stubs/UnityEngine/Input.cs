// Stand-in for the Unity engine (not Unity): Input (read by scripts, set by the driver) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2
    }

    // Keys and buttons held are read live; Down/Up hold for the first frame after the change (no wheel here).
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> frameDown = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDownPending = new bool[3], mouseUpPending = new bool[3];
        static readonly bool[] frameMouseDown = new bool[3], frameMouseUp = new bool[3];
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return frameDown.Contains(key); }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && frameMouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && frameMouseUp[button]; }
        /// <summary>
        /// An undefined button name gives false here, while Unity throws an ArgumentException for a
        /// button that is not set up in the input settings.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        /// <summary>
        /// Returns exactly the value the driver set, with no smoothing, and 0 for an unknown axis,
        /// whereas Unity's GetAxis smooths keyboard input and throws an ArgumentException for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

        // ---- driver setters ----

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && keys.Add(key)) keysDown.Add(key);
            else if (!down) keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (mouse[button] == down) return;
            mouse[button] = down;
            if (down) mouseDownPending[button] = true; else mouseUpPending[button] = true;
        }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetButton(string buttonName, bool down) { if (down) buttons.Add(buttonName); else buttons.Remove(buttonName); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        // Called by Engine.Frame: the changes since the last frame become this frame's edges.
        internal static void NextFrame()
        {
            frameDown = new HashSet<KeyCode>(keysDown);
            keysDown.Clear();
            for (int i = 0; i < 3; i++)
            {
                frameMouseDown[i] = mouseDownPending[i];
                frameMouseUp[i] = mouseUpPending[i];
                mouseDownPending[i] = mouseUpPending[i] = false;
            }
        }

        internal static void Clear()
        {
            keys.Clear(); keysDown.Clear(); frameDown.Clear();
            for (int i = 0; i < 3; i++) mouse[i] = mouseDownPending[i] = mouseUpPending[i] = frameMouseDown[i] = frameMouseUp[i] = false;
            buttons.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
