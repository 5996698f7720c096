// Stand-in for UnityEngine.Input and Touch. Nothing is read from a device: the player program feeds keys, mouse
// and touches (Feed* below), scripts read them the way the engine answers them, and EngineLoop calls NextFrame()
// at the end of each frame, which clears the per-frame "down"/"up" flags and the typed text and moves touches on
// (Began/Moved -> Stationary, Ended/Canceled -> gone).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        static Vector3 s_MousePosition;
        static string s_InputString = "";

        public static bool multiTouchEnabled { get; set; } = true;
        // As on a phone: the first finger also moves the mouse position and presses/releases mouse button 0.
        public static bool simulateMouseWithTouches { get; set; } = true;

        #region Feeding (the player program)
        public static void FeedKeyDown(KeyCode key)
        {
            if (s_Held.Add(key)) s_Down.Add(key);
        }

        public static void FeedKeyUp(KeyCode key)
        {
            if (s_Held.Remove(key)) s_Up.Add(key);
        }

        // A key pressed and released within one frame: down and up both read true this frame.
        public static void FeedKeyPress(KeyCode key)
        {
            FeedKeyDown(key);
            FeedKeyUp(key);
        }

        public static void FeedMousePosition(Vector3 position) { s_MousePosition = position; }

        public static void FeedText(string text) { s_InputString += text; }

        // Sets the state of finger fingerId for this frame: its position, and the phase (Began puts it down,
        // Moved/Stationary move it, Ended/Canceled lift it at the end of the frame).
        public static void FeedTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = s_Touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = i >= 0 ? s_Touches[i] : new Touch { fingerId = fingerId, position = position, rawPosition = position, tapCount = 1 };
            touch.deltaPosition = i >= 0 ? position - touch.position : Vector2.zero;
            touch.deltaTime = i >= 0 ? touch.deltaTime : 0f;
            touch.position = position;
            touch.phase = phase;
            if (i >= 0) s_Touches[i] = touch; else s_Touches.Add(touch);
            if (simulateMouseWithTouches && fingerId == 0)
            {
                s_MousePosition = position;
                if (phase == TouchPhase.Began) FeedKeyDown(KeyCode.Mouse0);
                else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) FeedKeyUp(KeyCode.Mouse0);
            }
        }

        public static void NextFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_InputString = "";
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    s_Touches.RemoveAt(i);
                    continue;
                }
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                t.deltaTime = Time.unscaledDeltaTime;
                s_Touches[i] = t;
            }
        }

        // Forgets everything held (used when the engine is reset between tests).
        internal static void ResetAll()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Touches.Clear();
            s_InputString = "";
            s_MousePosition = Vector3.zero;
        }
        #endregion

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static string inputString { get { return s_InputString; } }

        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        // The engine's key names: "a", "1", "up", "escape", "space", "return", "left shift", "mouse 0", "[1]"...
        static KeyCode KeyFromName(string name)
        {
            string n = name.ToLowerInvariant();
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
                case "page up": return KeyCode.PageUp;
                case "page down": return KeyCode.PageDown;
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') return KeyCode.Keypad0 + (n[1] - '0');
            if (n.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(n.Substring(6));
            KeyCode k;
            if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
