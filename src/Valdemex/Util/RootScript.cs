using UnityEngine;
using System.Collections.Generic;

namespace Valdemex.Util
{
    #region Class
    //
    // The one MonoBehaviour behind the RootObject singletons: they register here, get their
    // Start/Update/FixedUpdate/OnGUI from this component, run their coroutines on it and hear
    // of the application being suspended and resumed.
    //
    public class RootScript : Singleton<RootScript>
    {
        #region Fields
        private Dictionary<string, RootObject> m_objectsByName = new Dictionary<string, RootObject>();
        // Registration order, which is also the order of every update.
        private List<RootObject> m_objects = new List<RootObject>();
        // Registered objects whose Start has not run yet.
        private List<RootObject> m_objectsToStart = new List<RootObject>();

        private bool m_isSuspended = false;
        private float m_suspendTime = 0f;
        #endregion

        #region Properties
        public static bool Attached
        {
            get { return HasInstance; }
        }
        #endregion

        #region Interface
        //
        // Creates the RootScript object if it does not exist yet.
        //
        public static void Attach()
        {
            // Reading Instance makes the object when there is none.
            RootScript script = Instance;
        }

        //
        // Registers a RootObject under its name and lends it this behaviour for its coroutines.
        // Its Start runs before its first update. A second object under the same name replaces
        // the first.
        //
        public void Register(string name, RootObject node)
        {
            if (node == null)
                return;

            RootObject registered;
            if (m_objectsByName.TryGetValue(name, out registered))
            {
                if (registered == node)
                    return;

                m_objects.Remove(registered);
                m_objectsToStart.Remove(registered);
            }

            node.Behaviour = this;
            node.Parent = this;
            m_objectsByName[name] = node;
            m_objects.Add(node);
            m_objectsToStart.Add(node);
        }
        #endregion

        #region MonoBehaviour
        private void FixedUpdate()
        {
            startObjects();

            // Copied, because an update may register further objects.
            RootObject[] objects = m_objects.ToArray();
            for (int i = 0; i < objects.Length; ++i)
            {
                if (objects[i].Enabled)
                {
                    objects[i].FixedUpdate();
                }
            }
        }

        private void Update()
        {
            startObjects();

            RootObject[] objects = m_objects.ToArray();
            for (int i = 0; i < objects.Length; ++i)
            {
                if (objects[i].Enabled)
                {
                    objects[i].Update();
                }
            }
        }

        private void OnGUI()
        {
            RootObject[] objects = m_objects.ToArray();
            for (int i = 0; i < objects.Length; ++i)
            {
                if (objects[i].Enabled)
                {
                    objects[i].OnGUI();
                }
            }
        }

        //
        // Going to the background suspends every object; coming back resumes them with the
        // seconds spent away.
        //
        private void OnApplicationPause(bool paused)
        {
            RootObject[] objects = m_objects.ToArray();
            if (paused)
            {
                if (m_isSuspended)
                    return;
                m_isSuspended = true;
                m_suspendTime = Time.realtimeSinceStartup;

                for (int i = 0; i < objects.Length; ++i)
                {
                    objects[i].OnSuspend();
                }
            }
            else
            {
                // The engine may report an unpause without a pause before it, e.g. at start.
                if (!m_isSuspended)
                    return;
                m_isSuspended = false;
                double elapsed = Time.realtimeSinceStartup - m_suspendTime;

                for (int i = 0; i < objects.Length; ++i)
                {
                    objects[i].OnResume(elapsed);
                }
            }
        }

        //
        // The objects live as long as their provider: they are disposed with it.
        //
        private void OnDestroy()
        {
            RootObject[] objects = m_objects.ToArray();
            m_objects.Clear();
            m_objectsToStart.Clear();
            m_objectsByName.Clear();

            for (int i = 0; i < objects.Length; ++i)
            {
                objects[i].Dispose();
            }
        }
        #endregion

        #region Internal
        private void startObjects()
        {
            if (m_objectsToStart.Count == 0)
                return;

            // Start may register further objects; those start on the next call.
            RootObject[] objects = m_objectsToStart.ToArray();
            m_objectsToStart.Clear();
            for (int i = 0; i < objects.Length; ++i)
            {
                objects[i].Start();
            }
        }
        #endregion
    }
    #endregion
}
