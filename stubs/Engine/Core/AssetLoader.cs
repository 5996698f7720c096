// Part of the engine stand-in: reads the JSON description files of prefabs and ScriptableObject assets
// (format documented at the top of Resources.cs) and sets serialized field values by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // A prefab (asset GameObject tree) or a ScriptableObject; null when the file is no description.
        internal static Object LoadDescription(string file, string path)
        {
            JsonElement root;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
                root = doc.RootElement.Clone();
            }
            catch (JsonException) { return null; }
            if (root.ValueKind != JsonValueKind.Object) return null;
            string fileName = Path.GetFileName(path);
            if (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _))
                return LoadPrefab(root, fileName);
            if (root.TryGetProperty("type", out JsonElement typeName) && typeName.ValueKind == JsonValueKind.String)
            {
                Type t = TypeFinder.Find(typeName.GetString());
                if (t == null) { Debug.LogError("Resources: unknown type '" + typeName.GetString() + "' in " + path); return null; }
                if (!typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) return null;
                Object asset = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.Make(t) : (Object)Activator.CreateInstance(t, true);
                asset.name = Str(root, "name") ?? fileName;
                if (root.TryGetProperty("fields", out JsonElement fields)) SetFields(asset, fields, null, path);
                (asset as ScriptableObject)?.Wake();
                return asset;
            }
            return null;
        }

        static GameObject LoadPrefab(JsonElement root, string fileName)
        {
            var comps = new List<(Component, JsonElement)>();
            GameObject go = Build(root, fileName, null, comps);
            foreach (var (comp, fields) in comps) SetFields(comp, fields, go, fileName);
            return go;
        }

        static GameObject Build(JsonElement node, string defaultName, Transform parent, List<(Component, JsonElement)> comps)
        {
            var go = new GameObject(Str(node, "name") ?? defaultName, true);
            if (node.TryGetProperty("active", out JsonElement active)) go.m_ActiveSelf = active.GetBoolean();
            if (Str(node, "tag") != null) go.tag = Str(node, "tag");
            if (node.TryGetProperty("layer", out JsonElement layer))
                go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
            if (node.TryGetProperty("components", out JsonElement compList))
                foreach (JsonElement c in compList.EnumerateArray())
                {
                    string typeName = Str(c, "type");
                    Type t = TypeFinder.Find(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                        throw new InvalidDataException("Resources: unknown component type '" + typeName + "' in prefab " + defaultName);
                    Component comp = go.AddComponent(t);
                    if (comp is Behaviour b && c.TryGetProperty("enabled", out JsonElement en)) b.m_Enabled = en.GetBoolean();
                    if (c.TryGetProperty("fields", out JsonElement fields)) comps.Add((comp, fields));
                }
            Transform tr = go.transform;
            if (node.TryGetProperty("localPosition", out JsonElement lp)) tr.localPosition = (Vector3)Convert(lp, typeof(Vector3), null, "");
            if (node.TryGetProperty("localEulerAngles", out JsonElement le)) tr.localEulerAngles = (Vector3)Convert(le, typeof(Vector3), null, "");
            if (node.TryGetProperty("localScale", out JsonElement ls)) tr.localScale = (Vector3)Convert(ls, typeof(Vector3), null, "");
            if (parent != null) tr.Reparent(parent, false);
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) Build(child, "GameObject", tr, comps);
            return go;
        }

        static string Str(JsonElement e, string key)
        {
            return e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        // Sets each named field (or, on stand-in types, property) of target.
        internal static void SetFields(object target, JsonElement fields, GameObject root, string where)
        {
            Type type = target.GetType();
            FieldInfo[] serialized = ObjectCloner.Serialized(type);
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = serialized.FirstOrDefault(x => x.Name == p.Name);
                if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, root, where)); continue; }
                PropertyInfo prop = type.GetProperty(p.Name, Flags);
                if (prop != null && prop.CanWrite && ObjectCloner.IsStandIn(prop.DeclaringType.Assembly))
                {
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, root, where));
                    continue;
                }
                Debug.LogWarning("Resources: " + type.Name + " has no serialized field '" + p.Name + "' (" + where + ")");
            }
        }

        internal static object Convert(JsonElement v, Type t, GameObject root, string where)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            Type nullable = Nullable.GetUnderlyingType(t);
            if (nullable != null) t = nullable;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, v.GetString(), true);
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal))
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return Reference(v, t, root, where);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                var items = v.EnumerateArray().Select(e => Convert(e, et, root, where)).ToArray();
                Array arr = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, t.GetGenericArguments()[0], root, where));
                return list;
            }
            if (t.IsValueType && v.ValueKind == JsonValueKind.Array) return FromArray(v, t);
            if (v.ValueKind == JsonValueKind.Object)
            {
                object inst = t.IsValueType || t.GetConstructor(Flags, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    FieldInfo f = t.GetField(p.Name, Flags);
                    if (f != null) { f.SetValue(inst, Convert(p.Value, f.FieldType, root, where)); continue; }
                    PropertyInfo prop = t.GetProperty(p.Name, Flags);
                    if (prop != null && prop.CanWrite) prop.SetValue(inst, Convert(p.Value, prop.PropertyType, root, where));
                    else Debug.LogWarning("Resources: " + t.Name + " has no field '" + p.Name + "' (" + where + ")");
                }
                return inst;
            }
            throw new InvalidDataException("Resources: can't read " + v.GetRawText() + " as " + t.Name + " (" + where + ")");
        }

        // A struct from [a, b, c]: the public constructor taking that many arguments.
        static object FromArray(JsonElement v, Type t)
        {
            JsonElement[] items = v.EnumerateArray().ToArray();
            ConstructorInfo ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == items.Length && c.GetParameters().All(p => p.ParameterType.IsPrimitive));
            if (ctor == null) throw new InvalidDataException("Resources: " + t.Name + " can't be made from " + v.GetRawText());
            ParameterInfo[] ps = ctor.GetParameters();
            return ctor.Invoke(items.Select((e, i) => Convert(e, ps[i].ParameterType, null, "")).ToArray());
        }

        // {"ref": "path", "component": "Type"} inside the prefab, {"asset": "path"} or "path" for another asset.
        static object Reference(JsonElement v, Type t, GameObject root, string where)
        {
            if (v.ValueKind == JsonValueKind.String) return Resources.Load(v.GetString(), t);
            string asset = Str(v, "asset");
            if (asset != null) return Resources.Load(asset, t);
            string path = Str(v, "ref");
            if (path == null && v.ValueKind == JsonValueKind.Object && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && !t.IsAbstract)
            {
                // an asset written in place, e.g. an animator's controller
                Object inline = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.Make(t) : (Object)Activator.CreateInstance(t, true);
                SetFields(inline, v, root, where);
                (inline as ScriptableObject)?.Wake();
                return inline;
            }
            if (path == null || root == null) throw new InvalidDataException("Resources: bad reference " + v.GetRawText() + " (" + where + ")");
            Transform tr = path.Trim('/').Length == 0 || path == "." ? root.transform : root.transform.Find(path);
            if (tr == null) throw new InvalidDataException("Resources: no object '" + path + "' in prefab " + where);
            string comp = Str(v, "component");
            if (comp != null)
            {
                Component c = tr.gameObject.GetComponent(comp) ?? tr.gameObject.GetComponent(TypeFinder.Find(comp));
                if (c == null) throw new InvalidDataException("Resources: no " + comp + " on '" + path + "' in prefab " + where);
                return c;
            }
            if (t == typeof(GameObject) || t == typeof(Object)) return tr.gameObject;
            if (typeof(Component).IsAssignableFrom(t)) return tr.gameObject.GetComponent(t);
            return null;
        }
    }
}
