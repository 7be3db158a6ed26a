// Stand-in for UnityEngine's Input and KeyCode (Unity engine, not available here). There is no device:
// the host sets the pointer, buttons, keys and axes between frames through the Set* methods below.
// GetKey/GetMouseButton read the held state; the Down/Up queries are true only during the frame
// (Time.frameCount) that first sees the change; a scroll set by the host lasts one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, LeftCommand = 310,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input {
        const int MouseButtons = 7;

        static Vector3 mouse;
        static readonly bool[] buttonsHeld = new bool[MouseButtons];
        static readonly HashSet<KeyCode> keysHeld = new();
        static readonly Dictionary<string, float> axes = new();
        static Vector2 pendingScroll;

        // What the current frame saw when it first read the input.
        static int frame = -1;
        static readonly bool[] buttonsAtFrame = new bool[MouseButtons];
        static readonly HashSet<KeyCode> keysAtFrame = new();
        static readonly bool[] buttonsDown = new bool[MouseButtons], buttonsUp = new bool[MouseButtons];
        static readonly HashSet<KeyCode> keysDown = new(), keysUp = new();
        static Vector3 mouseAtFrame;
        static Vector3 mouseDelta;
        static Vector2 scroll;

        /// <summary>On the first read in a new frame, the changes since the previous frame become its
        /// Down/Up events, movement and scroll.</summary>
        static void Sync() {
            if (Time.frameCount == frame) return;
            frame = Time.frameCount;
            for (int i = 0; i < MouseButtons; i++) {
                buttonsDown[i] = buttonsHeld[i] && !buttonsAtFrame[i];
                buttonsUp[i] = !buttonsHeld[i] && buttonsAtFrame[i];
                buttonsAtFrame[i] = buttonsHeld[i];
            }
            keysDown.Clear();
            keysUp.Clear();
            foreach (var k in keysHeld) if (!keysAtFrame.Contains(k)) keysDown.Add(k);
            foreach (var k in keysAtFrame) if (!keysHeld.Contains(k)) keysUp.Add(k);
            keysAtFrame.Clear();
            keysAtFrame.UnionWith(keysHeld);
            mouseDelta = mouse - mouseAtFrame;
            mouseAtFrame = mouse;
            scroll = pendingScroll;
            pendingScroll = Vector2.zero;
        }

        /// <summary>Pointer position in screen pixels, origin at the bottom left.</summary>
        public static Vector3 mousePosition => mouse;

        public static Vector2 mouseScrollDelta {
            get { Sync(); return scroll; }
        }

        public static bool GetMouseButton(int button) => button >= 0 && button < MouseButtons && buttonsHeld[button];

        public static bool GetMouseButtonDown(int button) {
            Sync();
            return button >= 0 && button < MouseButtons && buttonsDown[button];
        }

        public static bool GetMouseButtonUp(int button) {
            Sync();
            return button >= 0 && button < MouseButtons && buttonsUp[button];
        }

        static bool IsMouse(KeyCode key, out int button) {
            button = key - KeyCode.Mouse0;
            return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6;
        }

        public static bool GetKey(KeyCode key) => IsMouse(key, out var b) ? GetMouseButton(b) : keysHeld.Contains(key);

        public static bool GetKeyDown(KeyCode key) {
            if (IsMouse(key, out var b)) return GetMouseButtonDown(b);
            Sync();
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key) {
            if (IsMouse(key, out var b)) return GetMouseButtonUp(b);
            Sync();
            return keysUp.Contains(key);
        }

        public static bool anyKey => keysHeld.Count > 0 || Array.IndexOf(buttonsHeld, true) >= 0;

        public static bool anyKeyDown {
            get { Sync(); return keysDown.Count > 0 || Array.IndexOf(buttonsDown, true) >= 0; }
        }

        static float KeyAxis(KeyCode positive, KeyCode altPositive, KeyCode negative, KeyCode altNegative) =>
            (GetKey(positive) || GetKey(altPositive) ? 1f : 0f) - (GetKey(negative) || GetKey(altNegative) ? 1f : 0f);

        /// <summary>An axis the host set, else the engine's default axes: mouse movement (0.1 per pixel),
        /// the scroll wheel, and the arrow/WASD keys.</summary>
        public static float GetAxisRaw(string axisName) {
            if (axes.TryGetValue(axisName, out var value)) return value;
            Sync();
            switch (axisName) {
            case "Mouse X": return mouseDelta.x * 0.1f;
            case "Mouse Y": return mouseDelta.y * 0.1f;
            case "Mouse ScrollWheel": return scroll.y * 0.1f;
            case "Horizontal": return KeyAxis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
            case "Vertical": return KeyAxis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
            default: throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }

        /// <summary>Same as GetAxisRaw: the stand-in does not smooth axes.</summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        // ---- Stand-in only: the host drives input between frames. ----

        public static void SetMousePosition(Vector3 position) => mouse = position;

        public static void SetMouseButton(int button, bool held) => buttonsHeld[button] = held;

        public static void SetKey(KeyCode key, bool held) {
            if (IsMouse(key, out var b)) SetMouseButton(b, held);
            else if (held) keysHeld.Add(key);
            else keysHeld.Remove(key);
        }

        /// <summary>Wheel movement seen by the next frame only (y positive = away from the user).</summary>
        public static void SetMouseScrollDelta(Vector2 delta) => pendingScroll = delta;

        /// <summary>Overrides an axis until ClearAxis.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void ClearAxis(string axisName) => axes.Remove(axisName);

        /// <summary>Releases everything (for a fresh start after Engine.Reset).</summary>
        public static void ResetInputState() {
            mouse = mouseAtFrame = mouseDelta = Vector3.zero;
            Array.Clear(buttonsHeld);
            Array.Clear(buttonsAtFrame);
            Array.Clear(buttonsDown);
            Array.Clear(buttonsUp);
            keysHeld.Clear(); keysAtFrame.Clear(); keysDown.Clear(); keysUp.Clear();
            axes.Clear();
            pendingScroll = scroll = Vector2.zero;
            frame = -1;
        }
    }
}
