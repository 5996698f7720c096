// Part of the engine stand-in: calls the scripts' engine messages (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy, SendMessage targets...) by reflection, private methods included, the way the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        // Every awakened behaviour of the scenes, in the order they woke.
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The method the engine would call for a message: found on the type or its bases, taking no argument
        // or one argument. With an argument of argType, the overload taking it comes first, then the one taking
        // none; without one, the one taking none comes first.
        internal static MethodInfo Find(Type type, string name, Type argType = null)
        {
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue((type, name, argType), out MethodInfo m)) return m;
                int best = 0;
                for (Type t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(Flags))
                    {
                        ParameterInfo[] ps = mi.GetParameters();
                        if (mi.Name != name || ps.Length > 1 || mi.IsGenericMethodDefinition) continue;
                        int rank = ps.Length == 0 ? (argType == null ? 3 : 2) : (argType != null && ps[0].ParameterType.IsAssignableFrom(argType) ? 3 : 1);
                        if (rank > best) { m = mi; best = rank; }
                    }
                s_Methods[(type, name, argType)] = m;
                return m;
            }
        }

        internal static bool Has(Behaviour b, string name) { return Find(b.GetType(), name) != null; }

        // Calls a message; a thrown exception is logged and the engine goes on.
        internal static bool Call(Object b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name, arg?.GetType());
            if (m == null) return false;
            Invoke(b, m, arg);
            return true;
        }

        internal static void Invoke(Object b, MethodInfo m, object arg)
        {
            object result;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
                result = m.Invoke(b, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            catch (ArgumentException e) { Debug.LogException(e); return; }
            if (result is IEnumerator routine && b is MonoBehaviour mb && Object.Alive(mb)) mb.StartCoroutine(routine);
        }

        // The tree of go just became active in the hierarchy: Awake and OnEnable where due.
        internal static void Activate(GameObject go)
        {
            var list = new List<GameObject>();
            GameObject.Collect(go, list);
            foreach (GameObject g in list)
            {
                if (!Object.Alive(g) || !g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToArray())
                    if (c is Behaviour b) Activate(b);
            }
        }

        internal static void Activate(Behaviour b)
        {
            if (!Object.Alive(b) || b.m_GameObject == null || !b.m_GameObject.activeInHierarchy) return;
            if (!b.m_Awakened)
            {
                b.m_Awakened = true;
                s_Behaviours.Add(b);
                Call(b, "Awake");
                if (!Object.Alive(b) || !b.m_GameObject.activeInHierarchy) return;
            }
            if (b.m_Enabled && !b.m_EnableCalled)
            {
                b.m_EnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        // The tree of go just became inactive: OnDisable, coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            var list = new List<GameObject>();
            GameObject.Collect(go, list);
            foreach (GameObject g in list)
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!(c is Behaviour b)) continue;
                    if (b.m_EnableCalled) Disable(b);
                    if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
        }

        internal static void Disable(Behaviour b)
        {
            b.m_EnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void Teardown(Behaviour b)
        {
            if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (!b.m_Awakened) return;
            b.m_Awakened = false;
            s_Behaviours.Remove(b);
            Call(b, "OnDestroy");
        }

        // SendMessage: every script of go with that method; true when one was found.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !Object.Alive(mb)) continue;
                MethodInfo m = Find(mb.GetType(), name, value?.GetType());
                if (m == null) continue;
                var ps = m.GetParameters();
                if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value)) continue;
                found = true;
                Invoke(mb, m, value);
            }
            return found;
        }

        // Start for the behaviours that are enabled and have not started yet.
        internal static void RunStarts()
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.m_EnableCalled || !Object.Alive(b)) continue;
                b.m_Started = true;
                Call(b, "Start");
            }
        }

        // Update, LateUpdate, FixedUpdate: to every started, enabled behaviour.
        internal static void CallAll(string name)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started || !b.m_EnableCalled || !Object.Alive(b)) continue;
                Call(b, name);
            }
        }

        // OnApplicationPause / OnApplicationFocus: to every awakened behaviour of an active object.
        internal static void Broadcast(string name, object arg)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (Object.Alive(b) && b.m_GameObject.activeInHierarchy) Call(b, name, arg);
        }
    }
}
