// Stand-in for DOTween's core (DG.Tweening, Demigiant plug-in, not available here): tweens advanced by a hidden runner on the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four of DOTween's ease types exist in this stub.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBack, InOutBounce }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal bool unscaled, autoKill = true, playing = true, started, active = true, complete;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float k);

        internal float Eval(float x)
        {
            if (curve != null) return curve.Evaluate(x);
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InBack: return x * x * (2.70158f * x - 1.70158f);
                case Ease.InOutBounce: return x < 0.5f ? (1 - Bounce(1 - 2 * x)) * 0.5f : Bounce(2 * x - 1) * 0.5f + 0.5f;
                default: return x * (2 - x);
            }
        }

        static float Bounce(float x)
        {
            if (x < 1 / 2.75f) return 7.5625f * x * x;
            if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
            if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
            x -= 2.625f / 2.75f;
            return 7.5625f * x * x + 0.984375f;
        }

        internal void Advance(float dt)
        {
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            if (elapsed < duration) { Apply(Eval(elapsed / duration)); return; }
            // Every loop here restarts from the start value, since no loop type can be set;
            // DOTween also has Yoyo and Incremental loops.
            if (loops < 0 || ++loopsDone < loops)
            {
                elapsed = duration > 0 ? elapsed % duration : 0;
                Apply(Eval(duration > 0 ? elapsed / duration : 0));
                return;
            }
            Finish();
        }

        void Finish()
        {
            Apply(Eval(1));
            complete = true;
            playing = false;
            if (autoKill) active = false;
            onComplete?.Invoke();
        }

        internal void DoKill(bool andComplete)
        {
            if (!active) return;
            if (andComplete && !complete)
            {
                if (!started) { started = true; Startup(); }
                Finish();
            }
            active = false;
        }
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k), null);

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k), null);

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k), null);

        /// <summary>
        /// Only the target is matched here, whereas DOTween also kills tweens whose id equals the
        /// argument.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false) => KillWhere(t => targetOrId != null && ReferenceEquals(t.target, targetOrId), complete);

        public static int KillAll(bool complete = false) => KillWhere(t => true, complete);

        static int KillWhere(Predicate<Tween> match, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && match(t)) { t.DoKill(complete); n++; }
            return n;
        }

        internal static T Add<T>(T t, object target) where T : Tween
        {
            if (runner == null)
            {
                if ((object)runner != null) tweens.Clear();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            t.target = target;
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.active = false; continue; }
                if (!t.playing) continue;
                try { t.Advance(t.unscaled ? udt : dt); }
                catch (Exception e) { t.active = false; Debug.LogError(e); }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly T2 endValue;
        readonly Func<T1, T2, float, T1> lerp;
        T1 startValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
        }

        internal override void Startup() => startValue = getter();
        internal override void Apply(float k) => setter(lerp(startValue, endValue, k));
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update();
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
}
