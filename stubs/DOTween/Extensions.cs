// Stand-in for DOTween's extension methods (DG.Tweening, Demigiant plug-in, not available here): shortcuts, settings and controls.
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here and in the other shortcuts that take it, whereas
        /// DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, false, 0, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Axis(target, false, 1, endValue, duration);
        public static Tweener DOScaleX(this Transform target, float endValue, float duration) => Axis(target, true, 0, endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) => Axis(target, true, 1, endValue, duration);
        public static Tweener DOScaleZ(this Transform target, float endValue, float duration) => Axis(target, true, 2, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, () => target.position, v => target.position = v, endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
            => DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (a, b, k) => a + new Vector3(Turn(b.x - a.x), Turn(b.y - a.y), Turn(b.z - a.z)) * k), target);

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
            => Float(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);

        internal static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => DOTween.Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k), target);

        static Tweener Vec(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k), target);

        static Tweener Axis(Transform t, bool scale, int axis, float endValue, float duration)
            => Float(t, () => Get(scale ? t.localScale : t.localPosition, axis), f =>
            {
                var v = Set(scale ? t.localScale : t.localPosition, axis, f);
                if (scale) t.localScale = v; else t.localPosition = v;
            }, endValue, duration);

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        static Vector3 Set(Vector3 v, int axis, float f) { if (axis == 0) v.x = f; else if (axis == 1) v.y = f; else v.z = f; return v; }
        static float Turn(float d) { d %= 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(() => target.color, c => target.color = c, endValue, duration, (a, b, k) => a + (b - a) * k), target);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => ShortcutExtensions.Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => ShortcutExtensions.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) { t.ease = ease; t.curve = null; } return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { if (t != null) t.curve = animCurve; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static void PlayForward(this Tween t) { if (t != null && t.active && !t.complete) t.playing = true; }
        public static void Kill(this Tween t, bool complete = false) => t?.DoKill(complete);
    }
}
