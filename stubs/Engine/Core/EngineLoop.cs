// Part of the engine stand-in: the player loop. Each Step() is one frame on simulated time:
// async operations, Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines,
// destruction of what was destroyed, then Input.NextFrame().
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<(float at, Action action)> s_Timers = new List<(float, Action)>();

        /// <summary>True while the application is paused (SetPaused): frames don't run, the real-time clock goes on.</summary>
        public static bool IsPaused { get; private set; }

        /// <summary>Raised by Reset() after the engine's own state is cleared, for other stand-ins' static state.</summary>
        public static event Action Resetting;

        // Runs action once the game clock (scaled time) has advanced by seconds.
        internal static void After(float seconds, Action action) { s_Timers.Add((Time.time + seconds, action)); }

        public static void Step()
        {
            if (IsPaused)
            {
                Time.realtimeSinceStartup += Time.Step;
                return;
            }
            Time.frameCount++;
            Time.unscaledDeltaTime = Time.Step;
            Time.deltaTime = Math.Min(Time.Step, Time.maximumDeltaTime) * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.Step;
            Time.realtimeSinceStartup += Time.Step;

            AsyncOperation.Tick();
            Lifecycle.RunStarts();
            float dt = Time.deltaTime;
            while (Time.timeScale > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                Time.deltaTime = Time.fixedDeltaTime;
                Lifecycle.CallAll("FixedUpdate");
                Coroutines.Resume("fixed");
                Time.inFixedTimeStep = false;
                Time.deltaTime = dt;
            }
            Object.ProcessPendingDestroys();
            Lifecycle.RunStarts();
            Lifecycle.CallAll("Update");
            RunTimers();
            Coroutines.Resume("frame");
            Object.ProcessPendingDestroys();
            Lifecycle.CallAll("LateUpdate");
            Object.ProcessPendingDestroys();
            GUI.NewFrame();
            Lifecycle.CallAll("OnGUI");
            Coroutines.Resume("end");
            Object.ProcessPendingDestroys();
            Input.NextFrame();
        }

        /// <summary>Runs frames until that much simulated (unscaled) time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.Step - 0.001);
            for (int i = 0; i < frames; i++) Step();
        }

        static void RunTimers()
        {
            foreach (var timer in s_Timers.ToArray())
            {
                if (Time.time < timer.at) continue;
                s_Timers.Remove(timer);
                try { timer.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Application pause (true) or resume (false): OnApplicationFocus and OnApplicationPause to
        /// every behaviour, in the order a phone's engine sends them.</summary>
        public static void SetPaused(bool paused)
        {
            if (paused == IsPaused) return;
            if (paused)
            {
                Lifecycle.Broadcast("OnApplicationFocus", false);
                Lifecycle.Broadcast("OnApplicationPause", true);
                IsPaused = true;
            }
            else
            {
                IsPaused = false;
                Lifecycle.Broadcast("OnApplicationPause", false);
                Lifecycle.Broadcast("OnApplicationFocus", true);
            }
        }

        /// <summary>Every root object of the loaded scenes and of DontDestroyOnLoad, in creation order.</summary>
        public static GameObject[] GetRootObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in GameObject.s_All)
                if (Object.Alive(go) && go.transform.parent == null) roots.Add(go);
            return roots.ToArray();
        }

        /// <summary>Destroys every object and clears the engine's static state (time, scenes, resources).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (Object.Alive(go) && go.transform.parent == null) Object.DestroyImmediate(go);
            GameObject.s_All.Clear();
            Object.s_PendingDestroy.Clear();
            Coroutines.s_Running.Clear();
            Lifecycle.s_Behaviours.Clear();
            AsyncOperation.s_Pending.Clear();
            ScriptableObject.s_All.Clear();
            s_Timers.Clear();
            IsPaused = false;
            Time.Reset();
            Camera.current = null;
            RenderTexture.active = null;
            SceneManager.Reset();
            Resources.Reset();
            Resetting?.Invoke();
        }
    }
}
