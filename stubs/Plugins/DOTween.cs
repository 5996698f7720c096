// Stand-in for DOTween (namespaces DG.Tweening, DG.Tweening.Core, DG.Tweening.Plugins.Options): tweens and
// sequences that really move their values over the engine's simulated time, with the shortcuts and
// settings the scripts call.
using System;
using System.Collections.Generic;
using PluginsSupport;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        // A new, empty sequence that starts playing on the next update.
        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            TweenRunner.Add(s);
            return s;
        }

        // Completes every running tween of the target; returns how many.
        internal static int Complete(object _target)
        {
            int n = 0;
            foreach (ITicking item in TweenRunner.Snapshot())
            {
                Tween t = item as Tween;
                if (t != null && t.target == _target && t.active) { t.KillTween(true); n++; }
            }
            return n;
        }
    }

    public abstract class Tween : ITicking
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal Sequence sequenceParent;
        // Time played, delay included.
        internal float elapsed;
        bool m_started;

        // Called once when the delay is over, before the first value is applied.
        internal virtual void Startup() { }
        // Applies the state at _position seconds into the tween (0..duration).
        internal abstract void Apply(float _position);

        internal float FullDuration { get { return delay + duration; } }

        // Moves the tween on by _dt seconds; returns true once it reached its end (onComplete has run).
        internal bool Advance(float _dt)
        {
            if (!active) return true;
            if (TweenRunner.IsDeadTarget(target)) { active = false; return true; }
            elapsed += _dt;
            if (elapsed < delay) return false;
            if (!m_started) { m_started = true; Startup(); }
            float position = Math.Min(elapsed - delay, duration);
            Apply(position);
            if (elapsed < FullDuration) return false;
            active = false;
            if (onComplete != null) onComplete();
            return true;
        }

        bool ITicking.Tick(float _deltaTime, float _unscaledDeltaTime)
        {
            if (sequenceParent != null) return false;
            return !Advance(isIndependentUpdate ? _unscaledDeltaTime : _deltaTime);
        }

        // Stops the tween, first sending it to its end when _complete is set.
        internal void KillTween(bool _complete)
        {
            if (!active) return;
            if (_complete) Advance(float.PositiveInfinity);
            active = false;
            TweenRunner.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;
        // Turns the tween into a FROM tween: the current value becomes the end, and the target jumps to
        // the given end value at once.
        internal abstract void MakeFrom();
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { }

        // Puts the tween at the end of the sequence, which then drives it.
        internal void AppendTween(Tween _tween)
        {
            _tween.sequenceParent = this;
            TweenRunner.Remove(_tween);
            m_items.Add(new KeyValuePair<float, Tween>(duration, _tween));
            duration += _tween.FullDuration;
        }

        internal override void Apply(float _position)
        {
            foreach (KeyValuePair<float, Tween> item in m_items)
            {
                if (_position < item.Key) break;
                Tween t = item.Value;
                if (t.active) t.Advance(_position - item.Key - t.elapsed);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
        // Values are rounded to whole numbers.
        public bool snapping;
    }

    public struct FloatOptions
    {
        public bool snapping;
    }

    public struct ColorOptions
    {
        // Only the alpha channel is tweened.
        public bool alphaOnly;
    }
}

namespace DG.Tweening.Core
{
    // The tweener of one value: read through a getter at start, written through a setter each update.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue;
        public T2 endValue;
        public TPlugOptions plugOptions;

        internal Func<T2> getter;
        internal Action<T2> setter;
        // The end value, computed from the value found at start.
        internal Func<T2, T2> makeEnd;
        internal Func<T2, T2, float, TPlugOptions, T2> lerp;
        internal Func<float, float> ease = Easing.OutQuad;

        internal override void Startup()
        {
            if (isFrom) return;
            startValue = getter();
            endValue = makeEnd(startValue);
        }

        internal override void MakeFrom()
        {
            isFrom = true;
            T2 current = getter();
            startValue = makeEnd(current);
            endValue = current;
            setter(startValue);
        }

        internal override void Apply(float _position)
        {
            float t = duration > 0f ? ease(_position / duration) : 1f;
            if (_position >= duration) t = 1f;
            setter(lerp(startValue, endValue, t, plugOptions));
        }
    }
}
