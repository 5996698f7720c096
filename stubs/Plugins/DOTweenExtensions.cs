// Stand-in for DOTween's extension methods (DG.Tweening.ShortcutExtensions, TweenSettingsExtensions,
// TweenExtensions): the shortcuts that create tweens on engine objects and the settings chained on them.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using PluginsSupport;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<T, T, TOptions> Create<T, TOptions>(object _target, float _duration, Func<T> _getter, Action<T> _setter,
            Func<T, T> _makeEnd, Func<T, T, float, TOptions, T> _lerp, TOptions _options) where TOptions : struct
        {
            TweenerCore<T, T, TOptions> t = new TweenerCore<T, T, TOptions>();
            t.target = _target;
            t.duration = _duration;
            t.getter = _getter;
            t.setter = _setter;
            t.makeEnd = _makeEnd;
            t.lerp = _lerp;
            t.plugOptions = _options;
            TweenRunner.Add(t);
            return t;
        }

        static Vector3 LerpVector(Vector3 a, Vector3 b, float t, VectorOptions o)
        {
            Vector3 v = Easing.Lerp(a, b, t);
            return o.snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static float LerpFloat(float a, float b, float t, FloatOptions o)
        {
            float v = a + (b - a) * t;
            return o.snapping ? (float)Math.Round(v) : v;
        }

        static Color LerpColor(Color a, Color b, float t, ColorOptions o)
        {
            if (!o.alphaOnly) return Easing.Lerp(a, b, t);
            return new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * t);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Create<Vector3, VectorOptions>(target, duration, () => target.localScale, v => target.localScale = v,
                start => endValue, LerpVector, new VectorOptions());
        }

        // Moves only the local x; y and z keep whatever they are when written.
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Create<Vector3, VectorOptions>(target, duration, () => target.localPosition,
                v => { Vector3 p = target.localPosition; p.x = v.x; target.localPosition = p; },
                start => new Vector3(endValue, start.y, start.z), LerpVector, new VectorOptions { snapping = snapping });
        }

        // Fades the alpha of the material's color property.
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, string property, float duration)
        {
            return Create<Color, ColorOptions>(target, duration, () => target.GetColor(property), c => target.SetColor(property, c),
                start => new Color(start.r, start.g, start.b, endValue), LerpColor, new ColorOptions { alphaOnly = true });
        }

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Create<float, FloatOptions>(target, duration, () => target.GetFloat(property), f => target.SetFloat(property, f),
                start => endValue, LerpFloat, new FloatOptions());
        }

        // Sends every tween whose target is this component to its end; returns how many.
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            // withCallbacks is ignored in this stub, whereas in DOTween it decides whether a
            // sequence's internal callbacks fire while it is completed.
            return DOTween.Complete(target);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // The object that DOComplete and the like find the tween by.
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // isIndependentUpdate: the tween runs on unscaled time, ignoring Time.timeScale.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.MakeFrom();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendTween(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t.KillTween(complete);
        }
    }
}
