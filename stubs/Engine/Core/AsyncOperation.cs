// Stand-in for UnityEngine.AsyncOperation: an operation (scene load, resource load) that completes on a later
// frame of the engine loop; a scene load waits at progress 0.9 while allowSceneActivation is false.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

        internal Action m_Complete;
        internal int m_StartFrame;
        Action<AsyncOperation> m_Completed;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        internal AsyncOperation() { }

        // Queues an operation whose work (complete) is done on the next frame.
        internal static T Queue<T>(T op, Action complete) where T : AsyncOperation
        {
            op.m_Complete = complete;
            op.m_StartFrame = Time.frameCount;
            s_Pending.Add(op);
            return op;
        }

        internal static void Tick()
        {
            foreach (AsyncOperation op in s_Pending.ToArray())
            {
                if (Time.frameCount <= op.m_StartFrame) continue;
                if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
                s_Pending.Remove(op);
                try { op.m_Complete?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                op.progress = 1f;
                op.isDone = true;
                try { op.m_Completed?.Invoke(op); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
