// Stand-in for UnityEngine.GameObject: an object of the scene tree holding components, with its active state,
// tag and layer, lookups (Find, FindWithTag, GetComponent...) and messages (SendMessage, BroadcastMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Scene objects join s_All when a tree is attached to the scene and leave it in DestroyNow;
    /// the static lookups scan that list, while component lookups and messages walk the transform
    /// tree through Collect and hand Awake, OnEnable, OnDisable, OnDestroy and message dispatch to
    /// Lifecycle.
    /// </summary>
    public sealed class GameObject : Object
    {
        // Every live object of the scenes (not assets), in creation order.
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_InScene;
        internal bool m_DontDestroy;
        internal int m_SceneHandle;
        Transform m_Transform;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
            foreach (Type t in components) AddComponent(t);
            AttachToScene();
        }

        // Objects built as assets (prefabs loaded by Resources): never in a scene, no lifecycle.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Scene scene { get { return new Scene(m_DontDestroy || transform.root.gameObject.m_DontDestroy ? -1 : transform.root.gameObject.m_SceneHandle); } }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here, with null or empty becoming Untagged, whereas Unity
            // rejects a tag not defined in the Tag Manager with an error.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return !m_IsAsset;
            }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool parentActive = m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy;
            m_ActiveSelf = value;
            if (!m_InScene || !parentActive) return;
            if (value) Lifecycle.Activate(this);
            else Lifecycle.Deactivate(this);
        }

        // Called when a newly built tree (new GameObject, Instantiate, a scene's roots) enters the scene.
        internal void AttachToScene()
        {
            if (m_IsAsset) return;
            if (SceneManager.s_Building) { SceneManager.s_Built.Add(this); return; }
            var list = new List<GameObject>();
            Collect(this, list);
            foreach (GameObject go in list)
            {
                if (go.m_InScene) continue;
                go.m_InScene = true;
                go.m_SceneHandle = SceneManager.s_ActiveHandle;
                s_All.Add(go);
            }
            if (activeInHierarchy) Lifecycle.Activate(this);
        }

        internal static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.m_Transform.m_Children) Collect(c.gameObject, list);
        }

        // ---- components ----
        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = m_Transform;
            t.CopyFrom(old);
            m_Components[m_Components.IndexOf(old)] = t;
            t.m_GameObject = this;
            m_Transform = t;
            old.m_Destroyed = true;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
                ReplaceTransform((Transform)Create(componentType));
                return m_Transform;
            }
            // RequireComponent attributes on componentType are not looked at here, whereas Unity
            // first adds the components they require.
            Component c = Create(componentType);
            AttachComponent(c);
            if (m_InScene && activeInHierarchy && c is Behaviour b) Lifecycle.Activate(b);
            return c;
        }

        internal static Component Create(Type t)
        {
            return (Component)Activator.CreateInstance(t, true);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (Alive(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (Alive(c) && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component[] GetComponents(Type type)
        {
            return m_Components.Where(c => Alive(c) && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return FindInChildren(type, includeInactive, true).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return FindInChildren(typeof(T), includeInactive, false).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return FindInChildren(type, includeInactive, false).ToArray(); }

        IEnumerable<Component> FindInChildren(Type type, bool includeInactive, bool first)
        {
            var list = new List<GameObject>();
            Collect(this, list);
            foreach (GameObject go in list)
            {
                if (!includeInactive && !go.IsActiveForLookup()) continue;
                foreach (Component c in go.m_Components)
                    if (Alive(c) && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // Prefab assets are never "active in hierarchy"; lookups inside them go by their own active flags.
        internal bool IsActiveForLookup()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (!t.gameObject.m_ActiveSelf) return false;
            return true;
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            return FindInParents(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return FindInParents(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) { return FindInParents(type, includeInactive).ToArray(); }

        IEnumerable<Component> FindInParents(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.IsActiveForLookup()) continue;
                foreach (Component c in t.gameObject.m_Components)
                    if (Alive(c) && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Lifecycle.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent) any |= Lifecycle.Send(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            var list = new List<GameObject>();
            Collect(this, list);
            bool any = false;
            foreach (GameObject go in list) any |= Lifecycle.Send(go, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- static lookups ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in s_All)
            {
                if (!Alive(go) || !go.activeInHierarchy || go.name != first) continue;
                if (rooted && go.transform.parent != null) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return s_All.Where(go => Alive(go) && go.activeInHierarchy && go.m_Tag == tag).ToArray();
        }

        // ---- destruction ----
        internal void DestroyNow()
        {
            if (m_Destroyed) return;
            if (m_InScene && activeInHierarchy) Lifecycle.Deactivate(this);
            var list = new List<GameObject>();
            Collect(this, list);
            list.Reverse();
            foreach (GameObject go in list)
            {
                foreach (Component c in go.m_Components.ToArray()) c.Teardown();
            }
            Transform p = m_Transform.m_Parent;
            if (p != null) p.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            foreach (GameObject go in list)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                s_All.Remove(go);
            }
        }
    }
}
