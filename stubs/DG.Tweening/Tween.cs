// Stand-in for the DOTween library (DG.Tweening): tweens move their value over the duration, scaled by
// timeScale, driven by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutElastic
    }

    public abstract class Tween
    {
        public float timeScale = 1f;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool playing = true;
        internal bool started;
        internal bool killed;
        internal bool complete;
        internal float elapsed;
        internal int version;

        internal abstract float Duration { get; }
        internal abstract Component Target { get; }
        internal abstract void Startup();
        internal abstract void Apply(float t);

        internal float Eased(float t)
        {
            // Linear returns t. Every other ease, OutElastic and Unset included, follows the
            // OutQuad curve 1 - (1 - t)². For example, t = 0.5 gives 0.75. DOTween instead gives
            // each ease its own curve.
            return ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t);
        }

        internal void Step(float delta)
        {
            if (killed || !playing)
            {
                return;
            }
            if (Target == null)
            {
                Kill();
                return;
            }
            if (!started)
            {
                Startup();
                started = true;
            }
            elapsed += delta * timeScale;
            float t = Duration <= 0 ? 1 : Math.Min(1, elapsed / Duration);
            Apply(Eased(t));
            int v = version;
            onUpdate?.Invoke();
            if (v == version && !killed && playing && t >= 1)
            {
                Finish();
            }
        }

        internal void Finish()
        {
            version++;
            complete = true;
            playing = false;
            if (autoKill)
            {
                Kill();
            }
            onComplete?.Invoke();
        }

        internal void Kill()
        {
            version++;
            killed = true;
            playing = false;
            TweenManager.tweens.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class FloatTweener : Tweener
    {
        private readonly Component target;
        private readonly Func<float> getter;
        private readonly Action<float> setter;
        private readonly float endValue;
        private readonly float duration;
        private float startValue;

        public FloatTweener(Component target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            TweenManager.tweens.Add(this);
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override Component Target
        {
            get { return target; }
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float t)
        {
            setter(startValue + (endValue - startValue) * t);
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.Frame += delta =>
            {
                foreach (Tween t in tweens.ToArray())
                {
                    t.Step(delta);
                }
            };
            Engine.Cleared += () => tweens.Clear();
        }

        internal static Tweener Vector(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            Vector3 start = default(Vector3);
            return new FloatTweener(target, () => { start = getter(); return 0f; }, t => setter(start + (end - start) * t), 1f, duration);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here and in DOLocalMoveY, so values are never rounded
        /// to whole numbers. DOTween rounds them when snapping is true.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new FloatTweener(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    /// <summary>
    /// Like the library's, these do nothing on a null tween.
    /// </summary>
    public static class TweenExtensions
    {
        public static void Complete(this Tween t)
        {
            if (t == null || t.killed || t.complete)
            {
                return;
            }
            if (!t.started)
            {
                t.Startup();
                t.started = true;
            }
            t.Apply(1);
            t.Finish();
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.Kill();
        }

        /// <summary>
        /// includeDelay and changeDelayTo are ignored, as tweens here have no delay. DOTween uses
        /// them to replay or change a tween's delay.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || t.killed)
            {
                return;
            }
            t.version++;
            if (t.started)
            {
                t.Apply(0);
            }
            t.elapsed = 0;
            t.complete = false;
            t.playing = true;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && !t.killed && t.playing;
        }
    }
}
