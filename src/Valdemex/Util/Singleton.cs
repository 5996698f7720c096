using UnityEngine;

namespace Valdemex.Util
{
    //
    // MonoBehaviour singleton: the first access creates a GameObject named after T that survives
    // scene loads. A T already in a scene becomes the instance when it wakes.
    //
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so a new one is made after it is
                // gone.
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }

        //
        // True while an instance exists, without creating one.
        //
        protected static bool HasInstance
        {
            get { return _instance != null; }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
        }
    }
}
