// Stand-in for DOTween (DG.Tweening): DOTween.Sequence/To, Tween, Tweener, Sequence, Ease and the tween
// settings the game calls; tweens advance on the engine's frame loop through DOTween.EngineUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only these nine eases exist in this stub, while DOTween's Ease enum has many more, so any
    /// other ease name does not compile against it.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InCubic,
        OutQuart,
        InBack,
        OutBack,
        InBounce,
        OutBounce
    }

    public static class DOTween
    {
        // Standalone tweens and sequences; tweens nested in a sequence are driven by their sequence.
        static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return Add(new Tweener(duration, () => start = getter(), f => setter(Lerp(start, endValue, f))));
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            long start = 0;
            return Add(new Tweener(duration, () => start = getter(),
                f => setter(f == 1f ? endValue : (long)Math.Round(start + (endValue - start) * (double)f))));
        }

        /// <summary>
        /// This Vector3 overload is internal in this stub, while DOTween's own DOTween.To for
        /// Vector3 is public. Outside this assembly, only the shortcut extensions can tween a
        /// Vector3.
        /// </summary>
        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Add(new Tweener(duration, () => start = getter(),
                f => setter(f == 1f ? endValue : start + (endValue - start) * f)));
        }

        // Called by the engine once per frame, after Update and coroutines, before LateUpdate.
        // Tweens created during this call start on the next one.
        internal static void EngineUpdate(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.inSequence)
                {
                    continue;
                }
                if (t.TargetLost)
                {
                    t.killed = true;
                }
                else if (t.isPlaying)
                {
                    t.GotoTime(t.elapsed + deltaTime);
                }
            }
            active.RemoveAll(t => t.killed || t.inSequence || t.completedLoops > 0);
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static float Lerp(float start, float end, float f)
        {
            return f == 1f ? end : start + (end - start) * f;
        }

        // Eased fraction of t in [0, 1], with the usual Penner formulas.
        internal static float Evaluate(Ease ease, float t)
        {
            const float overshoot = 1.70158f;
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutQuart:
                    t -= 1f;
                    return -(t * t * t * t - 1f);
                case Ease.InBack:
                    return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.OutBounce:
                    return OutBounce(t);
                default:
                    return t;
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        /// <summary>
        /// This stub has no SetLoops, so completedLoops only ever goes from 0 to 1, when the tween
        /// first reaches its end.
        /// </summary>
        internal int completedLoops;
        internal bool isPlaying = true;
        internal bool killed;
        internal bool inSequence;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;

        // True when the tween animates a Unity object that has been destroyed.
        internal bool TargetLost
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        // Moves to the given time, clamped to the duration; reaching the end completes the tween once.
        internal void GotoTime(float to)
        {
            if (completedLoops > 0)
            {
                return;
            }
            bool complete = to >= duration;
            elapsed = complete ? duration : Math.Max(to, 0f);
            Render(complete);
            if (complete)
            {
                completedLoops = 1;
                onComplete?.Invoke();
            }
        }

        internal abstract void Render(bool complete);
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;
        bool started;

        // startup reads the start value (when the tween first runs); apply sets the value at an eased fraction.
        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            ease = Ease.OutQuad;
        }

        internal Tweener Of(UnityEngine.Object tweenTarget)
        {
            target = tweenTarget;
            return this;
        }

        internal override void Render(bool complete)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            apply(complete ? 1f : DOTween.Evaluate(ease, elapsed / duration));
        }
    }

    public class Sequence : Tween
    {
        class Entry
        {
            public float at;
            public float end;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        // Kept sorted by start time; equal times keep the order they were added in.
        readonly List<Entry> entries = new List<Entry>();
        float position;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Add(new Entry { at = duration, end = duration, callback = callback });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.inSequence = true;
            t.isPlaying = true;
            Add(new Entry { at = atPosition, end = atPosition + t.duration, tween = t });
            return this;
        }

        void Add(Entry entry)
        {
            int index = entries.FindIndex(e => e.at > entry.at);
            entries.Insert(index < 0 ? entries.Count : index, entry);
            duration = Math.Max(duration, entry.end);
        }

        internal override void Render(bool complete)
        {
            float to = complete ? duration : Math.Clamp(duration * DOTween.Evaluate(ease, elapsed / duration), 0f, duration);
            // Stop at every start and end passed on the way, so elements act in time order.
            List<float> stops = entries.SelectMany(e => new[] { e.at, e.end })
                .Where(x => x > position && x < to).Distinct().OrderBy(x => x).ToList();
            foreach (float stop in stops)
            {
                Step(stop);
            }
            Step(to);
            position = to;
        }

        void Step(float p)
        {
            foreach (Entry e in entries.ToArray())
            {
                if (e.at > p)
                {
                    break;
                }
                if (e.tween == null)
                {
                    if (!e.fired)
                    {
                        e.fired = true;
                        e.callback?.Invoke();
                    }
                }
                else if (!e.tween.killed)
                {
                    if (e.tween.TargetLost)
                    {
                        e.tween.killed = true;
                    }
                    else
                    {
                        e.tween.GotoTime(p >= e.end ? e.tween.duration : p - e.at);
                    }
                }
            }
        }
    }

    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            t.GotoTime(to);
            t.isPlaying = andPlay;
        }

        /// <summary>
        /// This gives 0 or 1 in this stub, unlike DOTween, where a looping tween counts each loop
        /// it finishes.
        /// </summary>
        public static int CompletedLoops(this Tween t)
        {
            return t.completedLoops;
        }
    }
}
