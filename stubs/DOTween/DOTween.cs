// Stand-in for DOTween (not DOTween): tweens, sequences, eases and loops, advanced once per frame by EngineHost.OnFrame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

// A namespace exists for other assemblies only through a type in it.
namespace DG.Tweening.Core.Enums { internal static class NamespaceHolder { } }
namespace DG.Tweening.Plugins { internal static class NamespaceHolder { } }
namespace DG.Tweening.Plugins.Core.PathCore { internal static class NamespaceHolder { } }
namespace DG.Tweening.Plugins.Options { internal static class NamespaceHolder { } }

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    // OutQuad is DOTween's default ease.
    public enum Ease { Linear, OutQuad, OutBack, OutElastic }
    // A tween's loop type is 0 until SetLoops sets it: each loop restarts.
    public enum LoopType { Yoyo = 1 }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal object target;
        internal TweenCallback onComplete;
        internal bool active = true;

        // Advances by dt: the time left over once finished, else -1.
        internal abstract float Run(float dt);

        internal void Complete()
        {
            active = false;
            onComplete?.Invoke();
        }

        public void Kill() => active = false;
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(Func<Action<float>> begin, float duration)
        {
            this.begin = begin;
            this.duration = duration;
        }

        // Start values are taken when the tween first runs.
        internal void Set(float p)
        {
            apply ??= begin();
            apply(Evaluate(ease, p));
        }

        float End => loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1;

        internal override float Run(float dt)
        {
            elapsed += dt;
            if (duration <= 0)
            {
                if (apply == null) Set(1);
                return elapsed;
            }
            int loop = (int)(elapsed / duration);
            // A loop count of -1 ends the tween on its first run here, while in DOTween it means
            // endless loops.
            if (loop >= loops)
            {
                Set(End);
                return elapsed - duration * loops;
            }
            float p = elapsed / duration - loop;
            Set(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
            return -1;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t - 0.075f) * 2 * MathF.PI / 0.3f) + 1;
                default: return t * (2 - t);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        // Each step is a Tween, an interval (float) or a TweenCallback.
        internal readonly List<object> steps = new List<object>();
        int index;
        float waited;

        /// <summary>
        /// Loops and ease set on a Sequence are ignored here and it plays once, while DOTween
        /// repeats and eases whole sequences.
        /// </summary>
        internal override float Run(float dt)
        {
            for (; index < steps.Count; index++)
            {
                object step = steps[index];
                if (step is TweenCallback callback) callback();
                else if (step is Tween tween)
                {
                    if (!tween.active) continue;
                    float left = tween.Run(dt);
                    if (left < 0) return -1;
                    tween.Complete();
                    dt = left;
                }
                else
                {
                    waited += dt;
                    if (waited < (float)step) return -1;
                    dt = waited - (float)step;
                    waited = 0;
                }
            }
            return dt;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static float lastTime;

        internal static T Add<T>(T tween) where T : Tween
        {
            // EngineHost.Reset drops the ticker and winds the clock back: the old tweens go with it.
            if (Time.time < lastTime) tweens.Clear();
            lastTime = Time.time;
            EngineHost.OnFrame -= Tick;
            EngineHost.OnFrame += Tick;
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => tweens.Remove(tween);

        static void Tick(float dt)
        {
            lastTime = Time.time;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active) continue;
                if (tween.target is UnityEngine.Object o && o == null) tween.active = false;
                else if (tween.Run(dt) >= 0) tween.Complete();
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Kill(object target)
        {
            foreach (Tween tween in tweens)
                if (ReferenceEquals(tween.target, target)) tween.Kill();
        }

        // A zero duration sets the end value at once; OnComplete follows in the frame's tick.
        internal static Tweener Make(Func<Action<float>> begin, float duration)
        {
            Tweener tween = Add(new Tweener(begin, duration));
            if (duration <= 0) tween.Set(1);
            return tween;
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(() =>
            {
                float s = getter();
                return p => setter(s + (endValue - s) * p);
            }, duration);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Make(() =>
            {
                Color s = getter();
                return p => setter(new Color(s.r + (endValue.r - s.r) * p, s.g + (endValue.g - s.g) * p,
                    s.b + (endValue.b - s.b) * p, s.a + (endValue.a - s.a) * p));
            }, duration);

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            Make(() =>
            {
                float s = getter().a;
                return p =>
                {
                    Color c = getter();
                    c.a = s + (endValue - s) * p;
                    setter(c);
                };
            }, duration);

        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Make(() =>
            {
                Vector3 s = getter();
                return p => setter(s + (endValue - s) * p);
            }, duration);
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, x =>
            {
                value = x;
                onVirtualUpdate(x);
            }, to, duration);
        }

        public static Tween DelayedCall(float delay, TweenCallback callback) =>
            DOTween.Sequence().AppendInterval(delay).AppendCallback(callback);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.Remove(t);
            s.steps.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.steps.Add(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.steps.Add(callback);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.position, v => target.position = v, endValue, duration).SetTarget(target);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration).SetTarget(target);

        // A straight line from the current local position through the points, at an even speed.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration) =>
            DOTween.Make(() =>
            {
                var points = new List<Vector3> { target.localPosition };
                points.AddRange(path);
                var at = new float[points.Count];
                for (int i = 1; i < points.Count; i++)
                {
                    Vector3 d = points[i] - points[i - 1];
                    at[i] = at[i - 1] + MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
                }
                return p =>
                {
                    if (points.Count < 2) return;
                    float way = p * at[^1];
                    int i = 1;
                    while (i < points.Count - 1 && at[i] < way) i++;
                    float seg = at[i] - at[i - 1];
                    target.localPosition = seg > 0 ? points[i - 1] + (points[i] - points[i - 1]) * ((way - at[i - 1]) / seg) : points[i];
                };
            }, duration).SetTarget(target);

        // Random offsets up to strength that die down; back at the start position at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f) =>
            DOTween.Make(() =>
            {
                Vector3 s = target.localPosition;
                // A new random offset is drawn every frame, while DOTween changes direction at a
                // vibrato rate.
                return p => target.localPosition = p >= 1 ? s
                    : s + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * (strength * (1 - p));
            }, duration).SetTarget(target);

        /// <summary>
        /// The complete argument is ignored here, so killed tweens never jump to their end or call
        /// OnComplete. In DOTween, passing true completes them first.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
