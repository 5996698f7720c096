/*
 * Keyed timers and coroutine-based delayed calls run on one shared component. Each frame, RunTimer
 * advances running timers and queues stopped ones into m_NeedRemoveTimer, then ClearTimer removes
 * them, so the live dictionary never changes mid-iteration. Timer fires once and TimerTrigger
 * repeats until stopped; StopTimer stops either by key. StopAllTimer discards timers and
 * coroutines together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Valdemex.Util;

namespace GallaNix
{
    public class AnimationController : Singleton<AnimationController>
    {
        private const string LogTag = "AnimationController";
        /// <summary>
        /// Exclusive upper bound for the integer Random.Range, so each random part of a key lies in
        /// 1 to 99999.
        /// </summary>
        private const int kRandomMaxValue = 100000;

        private void Update()
        {
            // A timer that stops during this pass reads as stopped only in the next frame's
            // RunTimer, so it leaves the dictionary a frame later.
            RunTimer();
            ClearTimer();
        }

        /// <summary>
        /// Live timers by key; Dictionary.Add throws on a key already present, including a stopped
        /// timer not yet removed.
        /// </summary>
        private Dictionary<string, TimerBase> m_CurRunTimer = new Dictionary<string, TimerBase>();
        private Dictionary<string, TimerBase> m_NeedRemoveTimer = new Dictionary<string, TimerBase>();

        public class TimerBase
        {
            /// <summary>
            /// Set by Start and cleared by Stop or a one-shot firing; RunTimer treats false as
            /// finished and removes the timer.
            /// </summary>
            protected bool Running = false;

            public virtual void Start() { }
            public virtual void Update(float deltaTime) { }
            public virtual bool IsRunning() { return Running; }
            public virtual void Stop(bool runCallBack) { }
            public virtual void ResetTriggerTime(float second) { }
        }

        public delegate void EventHandler();

        public class Timer : TimerBase
        {
            private float CurrentTime;
            private float TriggerTime;
            public EventHandler m_Handler;

            public Timer(float second, EventHandler handler)
            {
                CurrentTime = 0;
                TriggerTime = second;
                m_Handler = handler;
            }

            ~Timer()
            {
                m_Handler = null;
            }

            public override void Start()
            {
                Running = true;
            }

            public override void Update(float deltaTime)
            {
                if (Running)
                {
                    CurrentTime += deltaTime;
                    // Strict comparison: with TriggerTime 1.0 and frames of 0.5, the timer does
                    // not fire at 1.0 and fires on the third frame at 1.5.
                    if (CurrentTime > TriggerTime)
                    {
                        // Cleared before the handler runs, so the handler already sees the timer
                        // as stopped and it never fires twice.
                        Running = false;
                        m_Handler.Invoke();
                    }
                }
            }

            public override bool IsRunning()
            {
                return Running;
            }

            /// <summary>
            /// Stopping does not remove the timer; that happens on the next frame. With runCallBack
            /// the handler runs immediately.
            /// </summary>
            public override void Stop(bool runCallBack)
            {
                Running = false;
                if (runCallBack == true)
                {
                    m_Handler.Invoke();
                }
            }

            /// <summary>
            /// Changes only the threshold and keeps elapsed time, so a value below it fires on the
            /// next Update.
            /// </summary>
            public override void ResetTriggerTime(float second)
            {
                TriggerTime = second;
            }
        }

        public class TimerTrigger : TimerBase
        {
            private float CurrentTime;
            private float TriggerTime;
            public EventHandler m_Handler;

            public TimerTrigger(float second, EventHandler handler)
            {
                CurrentTime = 0;
                TriggerTime = second;
                m_Handler = handler;
            }

            ~TimerTrigger()
            {
                m_Handler = null;
            }

            public override void Start()
            {
                Running = true;
            }

            public override void Update(float deltaTime)
            {
                if (Running)
                {
                    CurrentTime += deltaTime;
                    if (CurrentTime > TriggerTime)
                    {
                        // Repeats by restarting at zero, discarding overshoot: with TriggerTime
                        // 1.0 and frames of 0.6 it fires at 1.2 and restarts at 0, so at most once
                        // per frame.
                        CurrentTime = 0;
                        m_Handler.Invoke();
                    }
                }
            }

            public override bool IsRunning()
            {
                return Running;
            }

            public override void Stop(bool runCallBack)
            {
                Running = false;
                if (runCallBack == true)
                {
                    m_Handler.Invoke();
                }
            }

            public override void ResetTriggerTime(float second)
            {
                TriggerTime = second;
            }
        }

        /// <summary>
        /// Combines the current second and millisecond with two random parts; the result is not
        /// checked against existing keys.
        /// </summary>
        private string CreateKey()
        {
            string key = string.Format("Key{0}_Key{1}_Key{2}_Key{3}", DateTime.Now.Second, DateTime.Now.Millisecond, UnityEngine.Random.Range(1, kRandomMaxValue), UnityEngine.Random.Range(1, kRandomMaxValue));
            return key;
        }

        /// <summary>
        /// The caller picks the key, so a key can be reused only after the frame that removes its
        /// stopped timer.
        /// </summary>
        public void StartTimer(string keyname, TimerBase timer)
        {
            m_CurRunTimer.Add(keyname, timer);
            timer.Start();
        }

        /// <summary>
        /// Unknown keys are ignored; removal waits for the next RunTimer to see the timer stopped.
        /// </summary>
        public void StopTimer(string keyname, bool runCallBack)
        {
            if (m_CurRunTimer.ContainsKey(keyname))
            {
                m_CurRunTimer[keyname].Stop(runCallBack);
            }
        }

        public string StartTimer(float second, EventHandler handler)
        {
            Timer timer = new Timer(second, handler);
            string key = CreateKey();
            m_CurRunTimer.Add(key, timer);
            timer.Start();
            return key;
        }

        public string StartTimerTrigger(float second, EventHandler handler)
        {
            TimerTrigger timerT = new TimerTrigger(second, handler);
            string key = CreateKey();
            m_CurRunTimer.Add(key, timerT);
            timerT.Start();
            return key;
        }

        private void RunTimer()
        {
            // Iterating a copy lets handlers start or stop timers during Update; new timers wait a
            // frame, and the key check skips entries cleared meanwhile, such as by StopAllTimer.
            foreach (KeyValuePair<string, TimerBase> curOneTimer in new List<KeyValuePair<string, TimerBase>>(m_CurRunTimer))
            {
                if (m_CurRunTimer.ContainsKey(curOneTimer.Key) == false)
                {
                    continue;
                }
                if (curOneTimer.Value.IsRunning())
                {
                    curOneTimer.Value.Update(Time.deltaTime);
                }
                else
                {
                    if (m_NeedRemoveTimer.ContainsKey(curOneTimer.Key) == false)
                    {
                        m_NeedRemoveTimer.Add(curOneTimer.Key, curOneTimer.Value);
                    }
                }
            }
        }

        private void ClearTimer()
        {
            foreach (var curOneRemoveTimer in m_NeedRemoveTimer)
            {
                if (m_CurRunTimer.ContainsKey(curOneRemoveTimer.Key))
                {
                    m_CurRunTimer.Remove(curOneRemoveTimer.Key);
                }
            }

            m_NeedRemoveTimer.Clear();
        }

        /// <summary>
        /// Drops every timer without running handlers and stops every coroutine on this component,
        /// including DelayCall waits. The null checks cover calls after OnDestroy.
        /// </summary>
        public void StopAllTimer(string _desc)
        {
            Debug.Log("AnimationController : StopAllTimer." + _desc);

            if (this.m_CurRunTimer != null)
            {
                this.m_CurRunTimer.Clear();
            }
            if (this.m_NeedRemoveTimer != null)
            {
                this.m_NeedRemoveTimer.Clear();
            }

            this.StopAllCoroutines();
        }

        public void DelayCall(object sender, string methodName, float delay, object[] parms)
        {
            Debug.Log("AnimationController : DelayCall " + methodName + ", " + delay);
            StartCoroutine(processDelayCall(sender, methodName, delay, parms));
        }

        /// <summary>
        /// Waits scaled time. GetMethod by name alone finds only public methods of the runtime
        /// type; a missing name leaves mi null.
        /// </summary>
        IEnumerator processDelayCall(object sender, string methodName, float delay, object[] parms)
        {
            Debug.Log("AnimationController : " + methodName);
            yield return new WaitForSeconds(delay);
            Type tp = sender.GetType();
            MethodInfo mi = tp.GetMethod(methodName);
            mi.Invoke(sender, parms);
        }

        /// <summary>
        /// Returns the same enumerator so the caller can later pass it to StopCoroutine.
        /// </summary>
        public IEnumerator StartDelayCall(IEnumerator e)
        {
            StartCoroutine(e);
            return e; //coroutine's handle
        }

        /// <summary>
        /// Only builds the enumerator, which the caller must start. With ignoreTimeScale it waits
        /// real time on Instance, so it completes while Time.timeScale is 0.
        /// </summary>
        public static IEnumerator DelayToInvokeDo(System.Action action, float delaySeconds, bool ignoreTimeScale = false)
        {
            if (ignoreTimeScale)
                yield return Instance.StartCoroutine(WaitForRealSeconds(delaySeconds));
            else
                yield return new WaitForSeconds(delaySeconds);

            action();
        }

        public static IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            // Polls each frame: started at 10.0 with time 2, it ends on the first frame at or
            // after 12.0; zero or negative time ends without yielding.
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }

        private void OnDestroy()
        {
            m_CurRunTimer = null;
            m_NeedRemoveTimer = null;
        }
    }
}
