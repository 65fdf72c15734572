// A small working replacement for DOTween (not DOTween's code), written from the scripts' calls:
// tweens that move, scale, rotate and fade their target over game time, advanced by the engine's
// frame loop, with an ease, a delay and one OnComplete at the end; killed by DOKill on the target
// or when the target is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only some of DOTween's eases exist in this stub, so any other ease name fails to compile.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InOutCubic, OutExpo, OutElastic, OutBack, OutBounce }

    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;
        // called when the delay has passed: reads the start values and gives the setter of a 0..1 progress
        internal Func<Action<float>> begin;
        Action<float> apply;

        static Tween()
        {
            Engine.FrameUpdated += () =>
            {
                foreach (Tween t in running.ToList()) t.Advance();
                running.RemoveAll(t => t.killed);
            };
        }

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
        }

        void Advance()
        {
            if (killed) return;
            if (target == null)
            {
                killed = true;
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= delay) Goto(duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration));
        }

        void Goto(float progress)
        {
            if (apply == null) apply = begin();
            apply(Easing.Evaluate(ease, progress));
            if (progress < 1) return;
            killed = true;
            if (onComplete != null)
            {
                try { onComplete(); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            var found = running.Where(t => !t.killed && ReferenceEquals(t.target, target)).ToList();
            foreach (Tween t in found)
                if (complete) t.Goto(1);
                else t.killed = true;
            return found.Count;
        }

        public bool IsPlaying() { return !killed; }
        /// <summary>
        /// includeLoops is ignored because this stub has no loops. The result is the time past the
        /// delay, capped at duration.
        /// </summary>
        public float Elapsed(bool includeLoops = true) { return Math.Max(0, Math.Min(duration, elapsed - delay)); }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
    }

    public class Sequence : Tween
    {
        /// <summary>
        /// Sequence's only constructor is private and passes no target or begin function, so this
        /// stub builds no working sequence. In DOTween, DOTween.Sequence() creates one that chains
        /// tweens.
        /// </summary>
        Sequence() : base(null, 0, null) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) { return Tween.Kill(target, complete); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                return p =>
                {
                    Vector3 v = Vector3.Lerp(start, endValue, p);
                    target.position = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
                };
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.position.x;
                return p => { Vector3 v = target.position; v.x = start + (endValue - start) * p; target.position = v; };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.position.y;
                return p => { Vector3 v = target.position; v.y = start + (endValue - start) * p; target.position = v; };
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = Vector3.Lerp(start, endValue, p);
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.localScale.y;
                return p => { Vector3 v = target.localScale; v.y = start + (endValue - start) * p; target.localScale = v; };
            });
        }

        // the shortest way from the current angles to the end angles
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.rotation.eulerAngles;
                Vector3 delta = new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y), Mathf.DeltaAngle(start.z, endValue.z));
                return p => target.rotation = Quaternion.Euler(start + delta * p);
            });
        }

        // swings around the start rotation, vibrato times, fading out, and ends where it began
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion start = target.localRotation;
                Vector3 axis = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 1) * (randomness / 90);
                axis.z = 1;
                return p => target.localRotation = start * Quaternion.AngleAxis(
                    p >= 1 ? 0 : strength * (1 - p) * (float)Math.Sin(p * vibrato * 2 * Math.PI), axis);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return p => { Color c = target.color; c.a = start + (endValue - start) * p; target.color = c; };
            });
        }
    }

    // a tween set on an object in the scene: fades its sprite to endValue and back, over and over, until killed
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// This stub's component only fades a SpriteRenderer's alpha to endValue and back,
        /// endlessly. DOTween's component plays whichever animation type is chosen in the
        /// inspector.
        /// </summary>
        public float endValue = 0.3f;
        public float duration = 1;

        void Start()
        {
            var sprite = GetComponent<SpriteRenderer>();
            if (sprite != null) Fade(sprite, sprite.color.a);
        }

        void Fade(SpriteRenderer sprite, float back)
        {
            float to = endValue;
            new Tweener(this, duration, () =>
            {
                float start = sprite.color.a;
                return p => { Color c = sprite.color; c.a = start + (to - start) * p; sprite.color = c; };
            }).SetEase(Ease.InOutQuad).OnComplete(() => { endValue = back; Fade(sprite, to); });
        }
    }

    static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                case Ease.OutExpo: return 1 - (float)Math.Pow(2, -10 * t);
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
                case Ease.OutBack: { float s = 1.70158f, u = t - 1; return 1 + u * u * ((s + 1) * u + s); }
                default: return Bounce(t);
            }
        }

        // a ball dropped on the end value: a fall, then three bounces each lower than the last
        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
