// Stand-in for UnityEngine.Input: the start and the tests press buttons, keys and mouse
// buttons for one frame (Engine.Press); a pressed axis reads 1 for that frame.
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
        static readonly HashSet<string> queued = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();

        public static Vector3 mousePosition { get; internal set; }

        internal static void Queue(string name) { queued.Add(name); }
        internal static void BeginFrame() { down.Clear(); down.UnionWith(queued); queued.Clear(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { queued.Clear(); down.Clear(); mousePosition = Vector3.zero; }

        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButton(string buttonName) { return down.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetKey(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("Mouse" + button); }
        public static bool GetMouseButton(int button) { return down.Contains("Mouse" + button); }
        public static float GetAxis(string axisName) { return down.Contains(axisName) ? 1f : 0f; }
    }
}
