// Stand-in for UnityEngine.MonoBehaviour: the base of scripts; starts and stops coroutines.
// (The lifecycle messages are called by the engine loop by reflection, see Lifecycle.cs.)
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine gives null in this stub, unlike Unity, which throws a
            // NullReferenceException.
            if (routine == null) return null;
            if (!CanRun()) return null;
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!CanRun()) return null;
            MethodInfo m = Lifecycle.Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            IEnumerator routine;
            try { routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator; }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            if (routine == null) return null;
            return Coroutines.Start(this, routine, methodName);
        }

        bool CanRun()
        {
            if (gameObject != null && gameObject.activeInHierarchy) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public static void print(object message) { Debug.Log(message); }
    }
}
