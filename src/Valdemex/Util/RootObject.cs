using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Valdemex.Util
{
    #region Class
    //
    // RootObject type business logic component base-class
    //
    public class RootObject : System.IDisposable
    {
        #region Constructor
        /// <summary>
        /// New objects start enabled and unattached; OnAwake waits for Attach.
        /// </summary>
        public RootObject()
        {
            Enabled = true;
            IsAttached = false;
            Parent = null;
            Behaviour = null;
            ClassNameTag = "Root";
        }
        #endregion
        #region Properties
        public string ClassNameTag { get; set; }
        public bool Enabled { get; set; }
        public object Parent { get; set; }
        public MonoBehaviour Behaviour { get; set; }
        public bool IsAttached { get; private set; }
        #endregion

        #region Interface
        /// <summary>
        /// Disables first, then calls OnDestroy. Nothing guards a second call, so OnDestroy runs
        /// again, and IsAttached stays true.
        /// </summary>
        public void Dispose()
        {   
            Enabled = false;
            OnDestroy();
        }

        #region Coroutine
        //
        // Start Coroutine
        //
        public Coroutine StartCoroutine(string methodName)
        {
            // Unity looks the method name up on Behaviour, not on this object, so the method must
            // exist on that component. Without a Behaviour nothing starts and null is returned.
            if (Behaviour != null)
            {
                return Behaviour.StartCoroutine(methodName);
            }
            return null;
        }
        //
        // Start Coroutine
        //
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Returns null without a Behaviour. Started coroutines stop when Behaviour's
            // GameObject is deactivated or destroyed.
            if (Behaviour != null)
            {
                return Behaviour.StartCoroutine(routine);
            }
            return null;
        }
        //
        // Start Coroutine
        //
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (Behaviour != null)
            {
                return Behaviour.StartCoroutine(methodName, value);
            }
            return null;
        }
        //
        // Start Coroutine
        //
        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            if (Behaviour != null)
            {
                return Behaviour.StartCoroutine(routine);
            }
            return null;
        }
        //
        // Stop all coroutines in this Node
        //
        public void StopAllCoroutines()
        {
            if (Behaviour != null)
            {
                Behaviour.StopAllCoroutines();
            }
        }
        //
        // Stop specific coroutine in this Node
        //
        public void StopCoroutine(Coroutine routine)
        {
            if (Behaviour != null)
            {
                Behaviour.StopCoroutine(routine);
            }
        }
        //
        // Stop specific coroutine in this Node
        //
        public void StopCoroutine(IEnumerator routine)
        {
            if (Behaviour != null)
            {
                Behaviour.StopCoroutine(routine);
            }
        }
        //
        // Stop specific coroutine if found in this Node
        //
        public void StopCoroutine(string methodName)
        {
            // Only stops coroutines that were started by name.
            if (Behaviour != null)
            {
                Behaviour.StopCoroutine(methodName);
            }
        }
        #endregion

        #endregion

        #region Internal Interface

        //
        // Update that will be called by the node registering policy
        //
        public virtual void Update() { }
        //
        // OnGUI that will be called by the node registering policy
        //
        public virtual void OnGUI() { }
        //
        // FixedUpdate that will be called by the node registering policy
        //
        public virtual void FixedUpdate() { }
        //
        // Called before node Update
        //
        public virtual void Start() { }

        public void Attach()
        {
            // Attach can be repeated: OnAwake runs at most once per object.
            if (IsAttached)
                return;
            IsAttached = true;
            OnAwake();
        }

        //
        // OnAwake method will be called when the node provider call it.
        //
        protected virtual void OnAwake() { }
        //
        // OnDestroy method will be called when the node provider call it.
        //
        protected virtual void OnDestroy() { }

        #endregion

        #region Log Helper
        //
        // DEBUG Log
        //
        protected void Debug(string format, params object[] paramList)
        {
            // string.Format runs before the message overload, so a format with more placeholders
            // than arguments throws FormatException.
            string message = string.Format(format, paramList);
            Debug(message);
        }
        protected void Debug(string message)
        {
        }
        //
        // INFO Log
        //
        protected void Info(string message)
        {

        }
        protected void Info(string format, params object[] paramList)
        {
            string message = string.Format(format, paramList);
            Info(message);
        }
        protected void InfoIf(bool condition, string message)
        {
            if (condition)
            {
                Info(message);
            }
        }
        protected void InfoIf(bool condition, string format, params object[] paramlist)
        {
            // The format is only applied when condition holds.
            if (condition)
            {
                Info(format, paramlist);
            }
        }
        //
        // WARN Log
        //
        protected void Warn(string message) { }
        protected void Warn(string format, params object[] paramList)
        {
            string message = string.Format(format, paramList);
            Warn(message);
        }
        //
        // ERROR Log
        //
        protected void Error(string message)
        {
        }
        protected void Error(string format, params object[] paramList)
        {
            string message = string.Format(format, paramList);
            Error(message);
        }
        #endregion

        #region Enter/Exit
        //
        // EnterBackground is called when game enter background
        //
        public virtual void EnterBackground()
        {
        }
        //
        // EnterForeground is called when game enter foreground
        //
        public virtual void EnterForeground()
        {
        }
        //
        // OnSuspend is called when game quit
        //
        public virtual void OnSuspend()
        {
        }
        //
        // OnResume is called when restart game
        //
        public virtual void OnResume(double seconds)
        {
        }
        #endregion

    }
    #endregion
}
