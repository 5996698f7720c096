/*
 * Lazily creates one T per closed generic type on first Instance access, inside a lock. It calls
 * Attach on that T so OnAwake runs once before the instance is handed out.
 */
using UnityEngine;

namespace Valdemex.Util
{
    public class SimpleSingleton<T> : RootObject where T : RootObject, new()
    {
        private static T _instance;
        private static object _lock = new object();

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                        _instance.Attach();
                    }
                    return _instance;
                }
            }
        }
    }
}
