// Shared machinery of the DOTween and HOTween stand-ins (DG.Tweening, Holoville.HOTween): the hidden
// object whose Update advances every running tween on the engine's simulated time, and the ease curves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PluginsSupport
{
    // A running tween or sequence; Tick returns false once it is done and may be dropped.
    internal interface ITicking
    {
        bool Tick(float _deltaTime, float _unscaledDeltaTime);
    }

    // The updater: one hidden object kept across scene loads. If it is destroyed (an engine reset), the next
    // tween makes a new one with an empty list, so nothing of the old run lives on.
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner s_instance;
        readonly List<ITicking> m_items = new List<ITicking>();

        static TweenRunner Instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject("[Tweens]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<TweenRunner>();
                }
                return s_instance;
            }
        }

        internal static void Add(ITicking _item) { Instance.m_items.Add(_item); }

        internal static void Remove(ITicking _item)
        {
            if (s_instance != null) s_instance.m_items.Remove(_item);
        }

        // A copy of the running items, safe to walk while callbacks add or kill tweens.
        internal static List<ITicking> Snapshot()
        {
            return s_instance != null ? new List<ITicking>(s_instance.m_items) : new List<ITicking>();
        }

        void Update()
        {
            float dt = Time.deltaTime;
            float udt = Time.unscaledDeltaTime;
            foreach (ITicking item in new List<ITicking>(m_items))
            {
                if (!m_items.Contains(item)) continue;
                if (!item.Tick(dt, udt)) m_items.Remove(item);
            }
        }

        // True when the tween's target is an engine object that has been destroyed.
        internal static bool IsDeadTarget(object _target)
        {
            UnityEngine.Object o = _target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }
    }

    internal static class Easing
    {
        internal static float Linear(float t) { return t; }
        internal static float InQuad(float t) { return t * t; }
        internal static float OutQuad(float t) { return -t * (t - 2f); }
        internal static float OutBack(float t)
        {
            const float s = 1.70158f;
            t -= 1f;
            return t * t * ((s + 1f) * t + s) + 1f;
        }

        // Component-wise and unclamped, so an overshooting ease overshoots the value too.
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // Spherical interpolation along the shorter arc.
        internal static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
            float wa, wb;
            if (dot > 0.9995f) { wa = 1f - t; wb = t; }
            else
            {
                float theta = (float)Math.Acos(dot);
                float sin = (float)Math.Sin(theta);
                wa = (float)Math.Sin((1f - t) * theta) / sin;
                wb = (float)Math.Sin(t * theta) / sin;
            }
            Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float len = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
        }
    }
}
