// Stand-in for UnityEngine.Resources (and ResourceRequest, TextAsset): loads assets from the folder "Resources"
// beside the built assemblies (src/Resources is copied there).
//
// FILES. Resources.Load("A/B") looks for Resources/A/B.<ext>:
//  - A/B.json holding a description (below) gives a prefab (GameObject) or a ScriptableObject asset;
//  - a text file (.txt .json .xml .bytes .csv ...) gives a TextAsset (text and bytes) when a TextAsset is asked for
//    (or when the file is not a description);
//  - art is never shipped: a Texture, Texture2D, Sprite, AudioClip, Material, Font, Shader, Mesh ... asked for
//    with no file is a blank placeholder of that type named after the path; so is a component type (e.g. an
//    atlas), answered as that component on a placeholder object. A missing prefab or description is null.
//  Loaded assets are cached: loading the same path twice gives the same object.
//
// PREFAB: a tree of objects (the root's name defaults to the file name):
//   { "name": "Panel", "active": true, "tag": "Untagged", "layer": 5,
//     "localPosition": [0,0,0], "localEulerAngles": [0,0,0], "localScale": [1,1,1],
//     "components": [ { "type": "UILabel", "enabled": true, "fields": { "text": "Hello" } } ],
//     "children": [ { "name": "Child", ... } ] }
//   "type" is a class name (global-namespace name, full name "GallaNix.X", or an engine type such as
//   "BoxCollider"); "RectTransform" replaces the object's Transform. "layer" is a number or a layer name. A file
//   is a prefab when its top object has "components" (may be empty) or "children"; the other keys are optional.
// SCRIPTABLE OBJECT (or another asset type, e.g. RuntimeAnimatorController):
//   { "type": "GallaNix.ViewConfigMeta", "name": "Views", "fields": { ... } }
// FIELD VALUES ("fields"): by name, the serialized fields (public or [SerializeField]; on the stand-ins' own
//   types any field, or a property with a setter):
//   - numbers, strings, booleans; enums by member name ("A" or "A, B") or number;
//   - arrays / List<T> as JSON arrays; a [Serializable] class as a JSON object of its fields;
//   - Vector2/3/4, Quaternion, Color, Color32, Rect as an array [x, y, z] (constructor order) or an object {"x":..};
//   - a reference to an object or component of the same prefab: {"ref": "Views/Panel"} (path from the root,
//     "" = the root), with {"component": "UILabel"} to pick a component; without it the field's type picks
//     (a GameObject, the Transform, or the first component of the field's type);
//   - another asset: {"asset": "Prefabs/Other"} or a plain string path for a field of an engine object type;
//     or an asset written in place as a JSON object of its fields (e.g. an Animator's runtimeAnimatorController).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public long dataSize { get { return m_Bytes.Length; } }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>The folder assets are read from (default: AppContext.BaseDirectory/Resources).</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            string key = path + "|" + type.FullName;
            if (s_Cache.TryGetValue(key, out Object cached) && Object.Alive(cached)) return cached;
            Object asset = LoadUncached(path, type);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        static Object LoadUncached(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            string json = file + ".json";
            if (type == typeof(TextAsset))
            {
                foreach (string ext in TextExtensions)
                    if (File.Exists(file + ext)) return Named(new TextAsset(File.ReadAllBytes(file + ext)), path);
                return null;
            }
            if (File.Exists(json))
            {
                string dkey = path + "|description";
                if (!s_Cache.TryGetValue(dkey, out Object desc) || !Object.Alive(desc))
                {
                    desc = AssetLoader.LoadDescription(json, path);
                    if (desc != null) s_Cache[dkey] = desc;
                }
                if (desc != null)
                {
                    if (type.IsInstanceOfType(desc)) return desc;
                    if (desc is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                    return null;
                }
            }
            if (type == typeof(Object))
            {
                foreach (string ext in TextExtensions)
                    if (File.Exists(file + ext)) return Named(new TextAsset(File.ReadAllBytes(file + ext)), path);
                return null;
            }
            return Placeholder(path, type);
        }

        static Object Named(Object o, string path)
        {
            o.name = Path.GetFileName(path);
            return o;
        }

        // Art is not shipped: a blank object of the asked type (or the asked component on a placeholder object).
        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(GameObject) || type.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(Path.GetFileName(path), true);
                return go.AddComponent(type);
            }
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            return Named((Object)Activator.CreateInstance(type, true), path);
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            string dir = Path.Combine(Root, path);
            var result = new List<Object>();
            if (Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    string noExt = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    if (Path.GetExtension(f) != ".json" && systemTypeInstance != typeof(TextAsset)) continue;
                    Object o = Load(noExt, systemTypeInstance);
                    if (o != null && !result.Contains(o)) result.Add(o);
                }
            }
            else
            {
                Object single = Load(path, systemTypeInstance);
                if (single != null) result.Add(single);
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            return AsyncOperation.Queue(request, () => request.m_Asset = Load(path, type));
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

        // Every object of that type: scene objects (inactive too) and loaded assets, in an array of that type (as
        // the engine gives it, so the caller may cast it to T[]).
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var result = new List<Object>();
            var gos = new List<GameObject>(GameObject.s_All);
            foreach (Object a in s_Cache.Values)
                if (a is GameObject g && Object.Alive(g)) GameObject.Collect(g, gos);
            foreach (GameObject go in gos.Distinct())
            {
                if (!Object.Alive(go)) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.m_Components) if (Object.Alive(c) && type.IsInstanceOfType(c)) result.Add(c);
            }
            foreach (Object a in s_Cache.Values.Concat(ScriptableObject.s_All))
                if (!(a is GameObject) && Object.Alive(a) && type.IsInstanceOfType(a) && !result.Contains(a)) result.Add(a);
            Object[] typed = (Object[])Array.CreateInstance(type, result.Count);
            result.CopyTo(typed);
            return typed;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in s_Cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).ToArray()) s_Cache.Remove(kv.Key);
        }

        // Nothing is held beyond what the code keeps: the operation just completes on the next frame.
        public static AsyncOperation UnloadUnusedAssets()
        {
            return AsyncOperation.Queue(new AsyncOperation(), () => { });
        }
    }
}
