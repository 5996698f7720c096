// Stand-in for the engine's coroutine machinery: Coroutine, YieldInstruction, WaitForSeconds(Realtime),
// WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, CustomYieldInstruction, and the scheduler that
// resumes each coroutine at the point of the frame the engine would.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines move only when the player loop calls Resume with a phase name; each keeps a stack
    /// of nested enumerators and the object it last yielded, which Ready checks against that phase
    /// and the simulated clocks.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_WaitUntil) return true;
                m_WaitUntil = -1f;
                return false;
            }
        }

        public override void Reset() { m_WaitUntil = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        // what it waits for: null (next frame), WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate,
        // Coroutine or AsyncOperation
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine until its next yield, then notes what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); ResumeWaiters(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine)) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y is YieldInstruction || y is AsyncOperation ? y : null;
                co.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                if (top is CustomYieldInstruction) co.m_Wait = null;
                return;
            }
        }

        // A coroutine that yielded this one goes on in the same frame, as in the engine.
        static void ResumeWaiters(Coroutine done)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (!co.m_Done && co.m_Wait == (object)done && Object.Alive(co.m_Owner)) Advance(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Running.Remove(co);
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (co.m_Owner == (object)owner && co.m_Root == routine) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (co.m_Owner == (object)owner && co.m_MethodName == methodName) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (co.m_Owner == (object)owner) Finish(co);
        }

        // Resumes the coroutines whose wait of that kind is over. Phase: "frame" (after Update),
        // "end" (end of frame), "fixed" (after FixedUpdate).
        internal static void Resume(string phase)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done) continue;
                if (!Object.Alive(co.m_Owner)) { Finish(co); continue; }
                if (Ready(co, phase)) Advance(co);
            }
        }

        static bool Ready(Coroutine co, string phase)
        {
            object w = co.m_Wait;
            switch (phase)
            {
                case "end": return w is WaitForEndOfFrame;
                case "fixed": return w is WaitForFixedUpdate;
            }
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
            if (w is Coroutine other) return other.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            if (Time.frameCount <= co.m_WaitFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            return true;
        }
    }
}
