// Stand-in for UnityEngine.Input: the start and the tests press buttons, keys and mouse
// buttons for a frame or hold them for several (Engine.Hold); a held axis reads 1 (-1 held as
// "-" and its name, the mouse wheel turned backward), and the arrow
// keys move the Horizontal and Vertical axes as in Unity's default input settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly Dictionary<string, bool> queued = new Dictionary<string, bool>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> held = new HashSet<string>();

        /// <summary>The mouse rests in the screen's centre until it goes over an object (Engine.SendMouse).</summary>
        public static Vector3 mousePosition { get; internal set; } = centre;
        internal static Vector3 centre { get { return new Vector3(Screen.width / 2, Screen.height / 2, 0f); } }

        /// <summary>Presses (or, held on from the frame before, keeps down) a name for the next frame.</summary>
        internal static void Queue(string name, bool heldOn) { queued[name] = heldOn; }
        internal static void BeginFrame()
        {
            EndFrame();
            foreach (KeyValuePair<string, bool> q in queued) { held.Add(q.Key); if (!q.Value) down.Add(q.Key); }
            queued.Clear();
        }
        internal static void EndFrame() { down.Clear(); held.Clear(); }
        internal static void Clear() { queued.Clear(); EndFrame(); mousePosition = centre; }

        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("Mouse" + button); }
        public static bool GetMouseButton(int button) { return held.Contains("Mouse" + button); }
        public static float GetAxis(string axisName)
        {
            if (held.Contains(axisName)) return 1f;
            if (held.Contains("-" + axisName)) return -1f;
            if (axisName == "Horizontal") return Pair(KeyCode.RightArrow, KeyCode.LeftArrow);
            return axisName == "Vertical" ? Pair(KeyCode.UpArrow, KeyCode.DownArrow) : 0f;
        }
        static float Pair(KeyCode positive, KeyCode negative) { return (GetKey(positive) ? 1f : 0f) - (GetKey(negative) ? 1f : 0f); }
    }
}
