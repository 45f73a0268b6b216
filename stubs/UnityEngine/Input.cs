// Stand-in for the Unity engine: keyboard and mouse input, set by the host for a frame or held.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();     // held by the host
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();  // pressed for the next frame
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Vector3 mouse;

        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        // Host: the key (or KeyCode.Mouse0..) goes down in the next frame and up in the one after.
        public static void Press(KeyCode key) { pressed.Add(key); }
        // Host: holds the key down from the next frame on, or lets it go.
        public static void Hold(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void SetMouseButton(int button, bool down) { Hold(KeyCode.Mouse0 + button, down); }
        public static void PressMouseButton(int button) { Press(KeyCode.Mouse0 + button); }
        public static void SetMousePosition(Vector3 position) { mouse = position; }

        internal static void BeginFrame()
        {
            var current = new HashSet<KeyCode>(held);
            current.UnionWith(pressed);
            down = new HashSet<KeyCode>(pressed);
            foreach (KeyCode k in current) if (!now.Contains(k)) down.Add(k);
            up = new HashSet<KeyCode>();
            foreach (KeyCode k in now) if (!current.Contains(k)) up.Add(k);
            pressed.Clear();
            now = current;
        }

        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); now.Clear(); down.Clear(); up.Clear();
            mouse = Vector3.zero;
        }

        // Unity's key names for the letters: "w", "e", ...
        static KeyCode KeyFromName(string name)
        {
            string n = (name ?? "").ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
