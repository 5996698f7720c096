// Part of the engine stand-in: finds a type by its name (global-namespace short name or full name) across all
// loaded assemblies, as the engine does for component names in prefabs, AddComponent(string) and the like.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();

        internal static Type Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(name, out Type found)) return found;
                Type[] all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).ToArray();
                found = all.FirstOrDefault(t => t.FullName == name)
                    ?? all.FirstOrDefault(t => t.Namespace == null && t.Name == name)
                    ?? all.FirstOrDefault(t => t.Namespace == "UnityEngine" && t.Name == name)
                    ?? all.FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
                if (found != null) s_Cache[name] = found;
                return found;
            }
        }

        static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }
}
