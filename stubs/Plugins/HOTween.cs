// Stand-in for HOTween (namespaces Holoville.HOTween, .Core, .Plugins, .Plugins.Core): property tweens by name
// and sequences that really move their values over the engine's simulated time, as the scripts call them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using PluginsSupport;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseOutBack }

    public enum LoopType { Restart, Yoyo }

    public enum UpdateType { Update, TimeScaleIndependentUpdate }

    public static class HOTween
    {
        // Tweens the target's named properties from their current values to the given ones.
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            return new Tweener(p_target, p_duration, p_parms, false);
        }

        // Tweens the target's named properties from the given values back to their current ones; the
        // target takes the given values at once.
        public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
        {
            return new Tweener(p_target, p_duration, p_parms, true);
        }

        // Kills every tween of the target, and every sequence holding one; returns how many were killed.
        public static int Kill(object p_target)
        {
            int n = 0;
            foreach (ITicking item in TweenRunner.Snapshot())
            {
                ABSTweenComponent c = item as ABSTweenComponent;
                if (c != null && !c.isDead && c.HasTarget(p_target)) { c.Kill(); n++; }
            }
            return n;
        }

        internal static float Ease(EaseType p_ease, float t)
        {
            switch (p_ease)
            {
                case EaseType.Linear: return Easing.Linear(t);
                case EaseType.EaseInQuad: return Easing.InQuad(t);
                case EaseType.EaseOutBack: return Easing.OutBack(t);
                default: return Easing.OutQuad(t);
            }
        }
    }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
        internal TweenDelegate.TweenCallback onComplete;

        // p_endVal: the value (Vector3, Quaternion, float, Color) or a plugin (PlugVector3Path, PlugQuaternion).
        public TweenParms Prop(string p_propName, object p_endVal)
        {
            props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            easeType = p_easeType;
            return this;
        }

        public TweenParms UpdateType(UpdateType p_updateType)
        {
            updateType = p_updateType;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            onComplete = p_function;
            return this;
        }
    }

    public class SequenceParms
    {
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;

        public SequenceParms Loops(int p_loops, LoopType p_loopType)
        {
            loops = p_loops;
            loopType = p_loopType;
            return this;
        }
    }

    public class Tweener : ABSTweenComponent
    {
        readonly List<KeyValuePair<MemberInfo, ABSTweenPlugin>> m_plugs = new List<KeyValuePair<MemberInfo, ABSTweenPlugin>>();
        readonly EaseType m_ease;
        bool m_started;

        internal Tweener(object p_target, float p_duration, TweenParms p_parms, bool p_isFrom)
        {
            target = p_target;
            duration = p_duration;
            m_ease = p_parms.easeType;
            onComplete = p_parms.onComplete;
            independentUpdate = p_parms.updateType == UpdateType.TimeScaleIndependentUpdate;
            foreach (KeyValuePair<string, object> prop in p_parms.props)
            {
                MemberInfo member = (MemberInfo)p_target.GetType().GetProperty(prop.Key) ?? p_target.GetType().GetField(prop.Key);
                ABSTweenPlugin plug = prop.Value as ABSTweenPlugin ?? new PlugValue(prop.Value);
                m_plugs.Add(new KeyValuePair<MemberInfo, ABSTweenPlugin>(member, plug));
            }
            if (p_isFrom)
            {
                // The given values become the start, the current ones the end; the target jumps now.
                m_started = true;
                foreach (KeyValuePair<MemberInfo, ABSTweenPlugin> p in m_plugs)
                {
                    p.Value.Startup(GetValue(p.Key), true);
                    SetValue(p.Key, p.Value.Evaluate(0f));
                }
            }
            TweenRunner.Add(this);
        }

        internal override bool HasTarget(object p_target) { return target == p_target; }

        object GetValue(MemberInfo m)
        {
            PropertyInfo p = m as PropertyInfo;
            return p != null ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);
        }

        void SetValue(MemberInfo m, object v)
        {
            PropertyInfo p = m as PropertyInfo;
            if (p != null) p.SetValue(target, v);
            else ((FieldInfo)m).SetValue(target, v);
        }

        internal override void Apply(float p_position)
        {
            if (!m_started)
            {
                m_started = true;
                foreach (KeyValuePair<MemberInfo, ABSTweenPlugin> p in m_plugs) p.Value.Startup(GetValue(p.Key), false);
            }
            float t = duration > 0f ? Math.Min(p_position / duration, 1f) : 1f;
            foreach (KeyValuePair<MemberInfo, ABSTweenPlugin> p in m_plugs)
            {
                float eased = t >= 1f ? 1f : HOTween.Ease(p.Value.easeType ?? m_ease, t);
                SetValue(p.Key, p.Value.Evaluate(eased));
            }
        }
    }

    // Created paused: it runs its members one after another once Play is called.
    public class Sequence : ABSTweenComponent
    {
        readonly List<KeyValuePair<float, ABSTweenComponent>> m_items = new List<KeyValuePair<float, ABSTweenComponent>>();
        readonly int m_loops;
        readonly LoopType m_loopType;
        float m_loopDuration;
        bool m_playing;

        public Sequence(SequenceParms p_parms)
        {
            // A loop count below one, including -1, gives a single run in this stub, unlike
            // HOTween, where -1 makes the sequence loop forever.
            m_loops = Math.Max(1, p_parms.loops);
            m_loopType = p_parms.loopType;
            TweenRunner.Add(this);
        }

        // Adds the tween after the current end of the sequence, which then drives it; returns the new duration.
        public float Append(ABSTweenComponent p_twMember)
        {
            TweenRunner.Remove(p_twMember);
            p_twMember.inSequence = true;
            m_items.Add(new KeyValuePair<float, ABSTweenComponent>(m_loopDuration, p_twMember));
            m_loopDuration += p_twMember.duration;
            duration = m_loopDuration * m_loops;
            return m_loopDuration;
        }

        public void Play() { m_playing = true; }

        internal override bool HasTarget(object p_target)
        {
            foreach (KeyValuePair<float, ABSTweenComponent> item in m_items)
                if (item.Value.HasTarget(p_target)) return true;
            return false;
        }

        internal override bool Paused { get { return !m_playing; } }

        internal override void Apply(float p_position)
        {
            int loop = m_loopDuration > 0f ? Math.Min((int)(p_position / m_loopDuration), m_loops - 1) : 0;
            float local = p_position - loop * m_loopDuration;
            if (m_loopType == LoopType.Yoyo && loop % 2 == 1) local = m_loopDuration - local;
            foreach (KeyValuePair<float, ABSTweenComponent> item in m_items)
            {
                if (local < item.Key && loop == 0) break;
                float memberPos = Math.Max(0f, Math.Min(local - item.Key, item.Value.duration));
                item.Value.MoveTo(memberPos);
            }
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    // Base of tweens and sequences.
    public abstract class ABSTweenComponent : ITicking
    {
        internal object target;
        internal float duration;
        internal bool independentUpdate;
        internal TweenDelegate.TweenCallback onComplete;
        internal bool inSequence;
        internal bool isDead;
        bool m_completed;
        float m_elapsed;

        internal abstract void Apply(float p_position);
        internal abstract bool HasTarget(object p_target);
        internal virtual bool Paused { get { return false; } }

        // Sets the component to p_position seconds; its onComplete runs the first time it reaches the end.
        internal void MoveTo(float p_position)
        {
            if (isDead) return;
            m_elapsed = p_position;
            Apply(Math.Min(p_position, duration));
            if (p_position >= duration && !m_completed)
            {
                m_completed = true;
                if (onComplete != null) onComplete();
            }
        }

        bool ITicking.Tick(float p_deltaTime, float p_unscaledDeltaTime)
        {
            if (isDead || inSequence) return false;
            if (Paused) return true;
            if (TweenRunner.IsDeadTarget(target)) { isDead = true; return false; }
            MoveTo(m_elapsed + (independentUpdate ? p_unscaledDeltaTime : p_deltaTime));
            if (m_completed) isDead = true;
            return !isDead;
        }

        // Stops the tween where it is.
        public void Kill()
        {
            isDead = true;
            TweenRunner.Remove(this);
        }
    }
}

namespace Holoville.HOTween.Plugins.Core
{
    // Base of the plugins that tween one property in their own way.
    public abstract class ABSTweenPlugin
    {
        internal EaseType? easeType;

        // Takes the property's current value; with p_isFrom the plugin runs from its given value to it.
        internal abstract void Startup(object p_current, bool p_isFrom);
        internal abstract object Evaluate(float p_easedTime);
    }

    // A plain end value: Vector3, Quaternion, float or Color.
    internal sealed class PlugValue : ABSTweenPlugin
    {
        readonly object m_given;
        object m_start, m_end;

        internal PlugValue(object p_endVal) { m_given = p_endVal; }

        internal override void Startup(object p_current, bool p_isFrom)
        {
            m_start = p_isFrom ? m_given : p_current;
            m_end = p_isFrom ? p_current : m_given;
        }

        internal override object Evaluate(float t)
        {
            if (m_start is Vector3) return Easing.Lerp((Vector3)m_start, (Vector3)m_end, t);
            if (m_start is Quaternion) return Easing.Slerp((Quaternion)m_start, (Quaternion)m_end, t);
            if (m_start is Color) return Easing.Lerp((Color)m_start, (Color)m_end, t);
            // Any other value is converted to float and set back as a float, so in this stub only
            // float members work here; HOTween also tweens int and other member types through
            // matching plugins.
            float a = Convert.ToSingle(m_start), b = Convert.ToSingle(m_end);
            return a + (b - a) * t;
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    // Moves a Vector3 along a smooth (Catmull-Rom) curve through the path's points. If the first point is
    // not where the property starts, the start is put in front of it.
    public class PlugVector3Path : ABSTweenPlugin
    {
        readonly Vector3[] m_path;
        bool m_closed;
        Vector3[] m_points;

        public PlugVector3Path(Vector3[] p_path, EaseType p_easeType)
        {
            m_path = p_path;
            easeType = p_easeType;
        }

        // p_close: the path goes on from its last point back to its first.
        public PlugVector3Path ClosePath(bool p_close)
        {
            m_closed = p_close;
            return this;
        }

        internal override void Startup(object p_current, bool p_isFrom)
        {
            List<Vector3> pts = new List<Vector3>(m_path);
            Vector3 start = (Vector3)p_current;
            if (pts.Count == 0 || pts[0] != start) pts.Insert(0, start);
            if (m_closed) pts.Add(pts[0]);
            if (p_isFrom) pts.Reverse();
            m_points = pts.ToArray();
        }

        internal override object Evaluate(float t)
        {
            int segments = m_points.Length - 1;
            if (segments <= 0) return m_points[0];
            float f = Math.Max(0f, Math.Min(t, 1f)) * segments;
            int i = Math.Min((int)f, segments - 1);
            float u = f - i;
            Vector3 p0 = m_points[Math.Max(i - 1, 0)], p1 = m_points[i], p2 = m_points[i + 1], p3 = m_points[Math.Min(i + 2, segments)];
            float u2 = u * u, u3 = u2 * u;
            return new Vector3(
                CatmullRom(p0.x, p1.x, p2.x, p3.x, u, u2, u3),
                CatmullRom(p0.y, p1.y, p2.y, p3.y, u, u2, u3),
                CatmullRom(p0.z, p1.z, p2.z, p3.z, u, u2, u3));
        }

        static float CatmullRom(float p0, float p1, float p2, float p3, float u, float u2, float u3)
        {
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }

    public class PlugQuaternion : ABSTweenPlugin
    {
        readonly Quaternion m_given;
        Quaternion m_start, m_end;

        public PlugQuaternion(Quaternion p_endVal, EaseType p_easeType)
        {
            m_given = p_endVal;
            easeType = p_easeType;
        }

        internal override void Startup(object p_current, bool p_isFrom)
        {
            m_start = p_isFrom ? m_given : (Quaternion)p_current;
            m_end = p_isFrom ? (Quaternion)p_current : m_given;
        }

        internal override object Evaluate(float t)
        {
            return Easing.Slerp(m_start, m_end, t);
        }
    }
}
