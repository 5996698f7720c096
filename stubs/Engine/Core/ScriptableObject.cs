// Stand-in for UnityEngine.ScriptableObject: a data asset (loaded by Resources from its description file, or
// made by CreateInstance); gets Awake and OnEnable when made.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_All = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = TypeFinder.Find(className);
            return t == null ? null : CreateInstance(t);
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Make(type);
            so.Wake();
            return so;
        }

        // Made without messages (the loader sets its fields first, then calls Wake).
        internal static ScriptableObject Make(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            s_All.Add(so);
            return so;
        }

        internal void Wake()
        {
            Lifecycle.Call(this, "Awake");
            Lifecycle.Call(this, "OnEnable");
        }

        internal override void OnAssetDestroyed()
        {
            Lifecycle.Call(this, "OnDisable");
            Lifecycle.Call(this, "OnDestroy");
            s_All.Remove(this);
        }
    }
}
