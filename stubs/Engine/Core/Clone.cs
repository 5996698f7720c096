// Part of the engine stand-in: the copying behind Instantiate. A GameObject tree is copied object by object;
// each component's serialized fields (public or [SerializeField], and for the stand-ins' own types every field
// not marked [NonSerialized]) are deep-copied: lists, arrays and [Serializable] classes are copied, and a
// reference to an object or component inside the copied tree points to its copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyObject(src, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map, 0);
            return root;
        }

        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, false);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isStatic = src.isStatic;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            Transform st = src.transform;
            if (st.GetType() != typeof(Transform)) dst.ReplaceTransform((Transform)GameObject.Create(st.GetType()));
            Transform dt = dst.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            map[st] = dt;
            pairs.Add((st, dt));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                Component copy = GameObject.Create(c.GetType());
                dst.AttachComponent(copy);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.m_Children)
                CopyObject(child.gameObject, map, pairs).transform.Reparent(dt, false);
            return dst;
        }

        // A copy of an asset (ScriptableObject, material, ...).
        internal static Object CloneAsset(Object src)
        {
            if (src is Material mat) return new Material(mat);
            Object copy = src is ScriptableObject ? ScriptableObject.Make(src.GetType()) : (Object)Activator.CreateInstance(src.GetType(), true);
            CopyFields(src, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
            if (copy is ScriptableObject so) so.Wake();
            return copy;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialized(from.GetType()))
            {
                object v = CopyValue(f.GetValue(from), map, depth);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        // The fields the engine serializes for a type, bases included (the engine's own base classes excluded).
        internal static FieldInfo[] Serialized(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
                {
                    bool standIn = IsStandIn(t.Assembly);
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (f.IsPublic || standIn || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                    }
                }
                return s_Fields[type] = list.ToArray();
            }
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        internal static bool IsStandIn(Assembly a)
        {
            string n = a.GetName().Name;
            return n == "UnityEngine" || n == "NGUI" || n == "Plugins";
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field is kept null in the copy. Unity's serializer gives a [Serializable]
            // class field that was null an empty instance after Instantiate.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            // A struct is copied whole, so a list or array inside it stays shared with the source
            // and object references in it keep pointing into the source tree. Unity serializes a
            // [Serializable] struct field by field, so the copy gets its own list and remapped
            // references.
            if (t.IsValueType || v is string) return v;
            if (depth > 10) return Skip;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CopyValue(arr.GetValue(i), map, depth + 1);
                    copy.SetValue(e == Skip ? null : e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map, depth + 1);
                    copy.Add(e == Skip ? null : e);
                }
                return copy;
            }
            if (!IsCustomSerializable(t)) return Skip;
            object inst = t.GetConstructor(Flags, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }

        internal static bool IsCustomSerializable(Type t)
        {
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }
    }
}
