// Stand-in for UnityEngine.Input and Touch. Nothing is read from a device: the player program feeds keys and
// touches (Feed* below), scripts read them the way the engine answers them, and EngineLoop calls NextFrame() at
// the end of each frame, which clears the per-frame "down"/"up" flags and moves touches on (Began/Moved ->
// Stationary, Ended/Canceled -> gone). As on a phone, the first finger also moves the mouse position and presses
// and releases mouse button 0 (KeyCode.Mouse0).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        // Time since the touch last changed (the frame that just ran, for a finger held still).
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        static Vector3 s_MousePosition;

        #region Feeding (the player program)
        public static void FeedKeyDown(KeyCode key)
        {
            if (s_Held.Add(key)) s_Down.Add(key);
        }

        public static void FeedKeyUp(KeyCode key)
        {
            if (s_Held.Remove(key)) s_Up.Add(key);
        }

        // Sets finger fingerId for this frame: its position and phase (Began puts it down, Moved/Stationary move
        // it, Ended/Canceled lift it at the end of the frame).
        public static void FeedTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = s_Touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = i >= 0 ? s_Touches[i] : new Touch { fingerId = fingerId };
            touch.position = position;
            touch.phase = phase;
            if (i >= 0) s_Touches[i] = touch; else s_Touches.Add(touch);
            if (fingerId == 0)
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
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    s_Touches.RemoveAt(i);
                    continue;
                }
                t.phase = TouchPhase.Stationary;
                t.deltaTime = Time.unscaledDeltaTime;
                s_Touches[i] = t;
            }
        }

        // Forgets everything held (when the engine is reset between tests).
        internal static void ResetAll()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Touches.Clear();
            s_MousePosition = Vector3.zero;
        }
        #endregion

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static int touchCount { get { return s_Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }
    }
}
