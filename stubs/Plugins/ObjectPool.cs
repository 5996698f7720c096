// Stand-in for the object-pool plug-in (global ObjectPool and ObjectPoolExtensions): prefabs with a pool
// hand out recycled instances before making new ones; a recycled instance is deactivated and kept under
// the pool's object, an instance from no pool is destroyed.
using System.Collections.Generic;
using UnityEngine;

public sealed class ObjectPool : MonoBehaviour
{
    static ObjectPool s_instance;
    // Per pooled prefab, its idle instances.
    readonly Dictionary<GameObject, List<GameObject>> m_pooled = new Dictionary<GameObject, List<GameObject>>();
    // Each instance handed out from a pool, and its prefab.
    readonly Dictionary<GameObject, GameObject> m_spawned = new Dictionary<GameObject, GameObject>();

    static ObjectPool Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new GameObject("ObjectPool").AddComponent<ObjectPool>();
            return s_instance;
        }
    }

    public static void CreatePool(GameObject prefab)
    {
        if (prefab != null && !Instance.m_pooled.ContainsKey(prefab))
            Instance.m_pooled.Add(prefab, new List<GameObject>());
    }

    public static GameObject Spawn(GameObject prefab)
    {
        return Spawn(prefab, Vector3.zero, Quaternion.identity);
    }

    // The instance is put at the root, at the given local position and rotation, and active.
    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<GameObject> idle;
        GameObject obj = null;
        if (Instance.m_pooled.TryGetValue(prefab, out idle))
        {
            while (obj == null && idle.Count > 0)
            {
                obj = idle[idle.Count - 1];
                idle.RemoveAt(idle.Count - 1);
            }
        }
        if (obj == null) obj = (GameObject)Object.Instantiate(prefab);
        Transform trans = obj.transform;
        trans.SetParent(null);
        trans.localPosition = position;
        trans.localRotation = rotation;
        obj.SetActive(true);
        if (idle != null) Instance.m_spawned[obj] = prefab;
        return obj;
    }

    public static void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (obj == null) return;
        if (Instance.m_spawned.TryGetValue(obj, out prefab))
        {
            Instance.m_spawned.Remove(obj);
            Instance.m_pooled[prefab].Add(obj);
            obj.transform.SetParent(Instance.transform);
            obj.SetActive(false);
        }
        else
        {
            Object.Destroy(obj);
        }
    }
}

public static class ObjectPoolExtensions
{
    public static void CreatePool(this GameObject prefab) { ObjectPool.CreatePool(prefab); }

    public static GameObject Spawn(this GameObject prefab) { return ObjectPool.Spawn(prefab); }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, position, rotation);
    }

    public static void Recycle(this GameObject obj) { ObjectPool.Recycle(obj); }
}
