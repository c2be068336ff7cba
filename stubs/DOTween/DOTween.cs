// Stands in for DOTween (Demigiant's tweening library, namespace DG.Tweening): DOTween.Sequence and
// Clear, Tween, Tweener, Sequence, Ease, TweenCallback, the Transform shortcuts and the chained
// settings that src/ calls. Tweens really move their transforms on the engine clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // The eases that src/ sets; Unset, as every tween starts, is DOTween's default, OutQuad.
    public enum Ease { Unset, InCubic, OutCubic, InCirc, InElastic, InBounce }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }

        // Called by the engine once a frame, after every Update, with the scaled deltaTime.
        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray()) t.Run(deltaTime);
            tweens.RemoveAll(t => !t.active);
        }

        internal static float Evaluate(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1 - (1 - x) * (1 - x) * (1 - x);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - x * x);
                case Ease.InElastic:
                    if (x == 0 || x == 1) return x;
                    return -(float)(Math.Pow(2, 10 * x - 10) * Math.Sin((x - 1.075) * 2 * Math.PI / 0.3));
                case Ease.InBounce: return 1 - OutBounce(1 - x);
                default: return 1 - (1 - x) * (1 - x);
            }
        }

        static float OutBounce(float x)
        {
            if (x < 1 / 2.75f) return 7.5625f * x * x;
            if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
            if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
            x -= 2.625f / 2.75f;
            return 7.5625f * x * x + 0.984375f;
        }
    }

    public abstract class Tween
    {
        internal bool active = true;
        internal float delay, waited;
        internal Ease ease;
        internal TweenCallback onComplete;

        internal Tween()
        {
            DOTween.tweens.Add(this);
        }

        // Runs dt seconds of it; gives back the time left over once it completes, or -1.
        internal float Run(float dt)
        {
            if (!active) return -1;
            waited += dt;
            if (waited < delay) return -1;
            float left = Step(Math.Min(dt, waited - delay));
            if (left < 0 || !active) return -1;
            active = false;
            if (onComplete != null) onComplete();
            return left;
        }

        internal abstract float Step(float dt);
    }

    public class Tweener : Tween
    {
        internal readonly Transform target;
        internal readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        internal Vector3 start, end;
        readonly int axis;
        readonly float duration;
        float elapsed;
        internal bool started;

        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, int axis, float duration)
        {
            this.target = target;
            getter = get;
            setter = set;
            this.end = end;
            this.axis = axis;
            this.duration = duration;
        }

        internal override float Step(float dt)
        {
            if (target == null) { active = false; return -1; }
            if (!started) { started = true; start = getter(); }
            elapsed += dt;
            float t = duration > 0 ? elapsed / duration : 1;
            Apply(t >= 1 ? 1 : DOTween.Evaluate(ease, t));
            return t >= 1 ? elapsed - duration : -1;
        }

        internal void Apply(float e)
        {
            Vector3 v = getter();
            if (axis < 0 || axis == 0) v.x = Lerp(start.x, end.x, e);
            if (axis < 0 || axis == 1) v.y = Lerp(start.y, end.y, e);
            if (axis < 0 || axis == 2) v.z = Lerp(start.z, end.z, e);
            setter(v);
        }

        float Lerp(float a, float b, float e)
        {
            return a + (b - a) * e;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<object> items = new List<object>();
        int index;

        internal Sequence() { }

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(callback);
            return this;
        }

        /// <summary>
        /// The sequence's own ease is never used here, so its items run on plain elapsed time,
        /// whereas DOTween applies SetEase on a Sequence to its whole timeline.
        /// </summary>
        internal override float Step(float dt)
        {
            while (index < items.Count && active)
            {
                TweenCallback callback = items[index] as TweenCallback;
                if (callback != null)
                {
                    index++;
                    callback();
                    continue;
                }
                Tween t = (Tween)items[index];
                dt = t.Run(dt);
                if (dt < 0)
                {
                    if (!t.active) active = false;
                    return -1;
                }
                index++;
            }
            return dt;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Jumps to the given value now and tweens back to the current one.
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            Vector3 now = t.getter();
            t.start = isRelative ? now + t.end : t.end;
            t.end = now;
            t.started = true;
            t.Apply(0);
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t)
        {
            if (t != null) t.active = false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, -1, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, -1, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, new Vector3(0, endValue, 0), 1, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0, 0), 0, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0, endValue, 0), 1, duration);
        }

        // Component-wise over localEulerAngles, so 359.9999 makes a nearly full turn.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, -1, duration);
        }
    }
}
