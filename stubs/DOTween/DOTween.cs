// Stand-in for DOTween (DG.Tweening): tweens move their target over their duration, driven by the
// stand-in's frame loop in scaled time (or unscaled with SetUpdate(true)), with delays, eases,
// loops, OnComplete and sequences. Start values are taken when a tween starts, as DOTween does.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
    }

    public abstract class Tween
    {
        internal Object Target;
        internal float Duration;
        internal float Delay;
        internal Ease EaseType = Ease.OutQuad;
        internal int Loops = 1;
        internal bool Unscaled;
        internal TweenCallback Completed;
        internal bool Nested;
        internal bool Killed;
        private float _elapsed;
        private bool _started;

        internal abstract void Startup();
        internal abstract void Apply(float position);

        // Moves the tween to the given time since it was created (delay included); true once complete.
        internal bool Goto(float time)
        {
            _elapsed = time;
            var position = _elapsed - Delay;

            if (position < 0f)
            {
                return false;
            }

            if (!_started)
            {
                _started = true;
                Startup();
            }

            var complete = Loops >= 0 && position >= Duration * Loops;
            float local;

            if (complete || Duration <= 0f)
            {
                local = 1f;
                complete = Loops >= 0;
            }
            else
            {
                var loop = (int)(position / Duration);
                local = (position - loop * Duration) / Duration;
            }

            Apply(Easing.Evaluate(EaseType, local));

            if (complete)
            {
                Killed = true;
                Completed?.Invoke();
            }

            return complete;
        }

        internal void Update(float deltaTime) => Goto(_elapsed + deltaTime);

        internal float FullDuration => Delay + Duration * Math.Max(Loops, 1);
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> _setup;
        private Action<float> _apply;

        internal Tweener(Object target, float duration, Func<Action<float>> setup)
        {
            Target = target;
            Duration = duration;
            _setup = setup;
        }

        internal override void Startup() => _apply = _setup();

        internal override void Apply(float position)
        {
            if (!Object.IsNull(Target) || ReferenceEquals(Target, null))
            {
                _apply(position);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> _items = new List<(float, Tween)>();

        public Sequence()
        {
            EaseType = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            t.Nested = true;
            DOTween.Active.Remove(t);
            _items.Add((Duration, t));
            Duration += t.FullDuration;
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float position)
        {
            var time = position * Duration;

            foreach (var (at, tween) in _items)
            {
                if (time >= at)
                {
                    tween.Goto(Math.Min(time - at, tween.FullDuration));
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Active = new List<Tween>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Active.Add(sequence);
            return sequence;
        }

        /// <summary>
        /// The complete argument is ignored here, so tweens are dropped without reaching their end
        /// values or calling OnComplete. DOTween's KillAll(true) completes them before killing
        /// them.
        /// </summary>
        public static void KillAll(bool complete = false) => Active.Clear();

        internal static T Add<T>(T tween) where T : Tween
        {
            Active.Add(tween);
            return tween;
        }

        // Called by the stand-in's frame loop once a frame.
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var tween in Active.ToList())
            {
                if (tween.Killed || (!ReferenceEquals(tween.Target, null) && Object.IsNull(tween.Target)))
                {
                    Active.Remove(tween);
                    continue;
                }

                Engine.Guard(() => tween.Update(tween.Unscaled ? unscaledDeltaTime : deltaTime));

                if (tween.Killed)
                {
                    Active.Remove(tween);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.EaseType = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.Delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.Loops = loops == 0 ? 1 : loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.Unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.Completed = action; return t; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(Object target, float duration, Func<Action<float>> setup) => DOTween.Add(new Tweener(target, duration, setup));

        private static Tweener Move(Transform t, float duration, Func<Vector3, Vector3> end, bool local)
        {
            return To(t, duration, () =>
            {
                var start = local ? t.localPosition : t.position;
                var target = end(start);
                return k =>
                {
                    var value = Vector3.LerpUnclamped(start, target, k);

                    if (local)
                    {
                        t.localPosition = value;
                    }
                    else
                    {
                        t.position = value;
                    }
                };
            });
        }

        /// <summary>
        /// snapping is ignored here, as it is in DOAnchorPos3D and DOJump, so positions keep their
        /// fractions; DOTween rounds them to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Move(t, duration, s => endValue, false);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Move(t, duration, s => new Vector3(s.x, endValue, s.z), false);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Move(t, duration, s => endValue, true);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Move(t, duration, s => new Vector3(s.x, endValue, s.z), true);

        private static Tweener Scale(Transform t, float duration, Func<Vector3, Vector3> end)
        {
            return To(t, duration, () =>
            {
                var start = t.localScale;
                var target = end(start);
                return k => t.localScale = Vector3.LerpUnclamped(start, target, k);
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => Scale(t, duration, s => endValue);
        public static Tweener DOScale(this Transform t, float endValue, float duration) => Scale(t, duration, s => new Vector3(endValue, endValue, endValue));
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) => Scale(t, duration, s => new Vector3(endValue, s.y, s.z));
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) => Scale(t, duration, s => new Vector3(s.x, endValue, s.z));

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () =>
            {
                var start = t.eulerAngles;
                // Euler angles are interpolated component by component here, so going from 350 to
                // 10 degrees turns 340 degrees back through 180. DOTween's DORotate, in its
                // default fast mode, takes the 20-degree shortest way.
                return k => t.eulerAngles = Vector3.LerpUnclamped(start, endValue, k);
            });
        }

        // The jump: moves to endValue while the height follows numJumps arcs of jumpPower.
        public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var jump = To(t, duration, () =>
            {
                var start = t.position;
                return k =>
                {
                    var arc = k * Math.Max(numJumps, 1) % 1f;
                    t.position = Vector3.LerpUnclamped(start, endValue, k) + Vector3.up * (jumpPower * 4f * arc * (1f - arc));
                };
            });
            return DOTween.Sequence().Append(jump.SetEase(Ease.Linear));
        }

        /// <summary>
        /// randomness is ignored here, unlike in DOTween. Each offset is a random point in the
        /// camera's local x/y plane, scaled by strength.
        /// </summary>
        public static Tweener DOShakePosition(this Camera camera, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            var t = camera.transform;
            return To(camera, duration, () =>
            {
                var start = t.localPosition;
                var step = -1;
                var offset = Vector3.zero;
                return k =>
                {
                    var current = (int)(k * vibrato);

                    if (k >= 1f)
                    {
                        offset = Vector3.zero;
                    }
                    else if (current != step)
                    {
                        step = current;
                        offset = (Vector3)Random.insideUnitCircle * strength * (fadeOut ? 1f - k : 1f);
                    }

                    t.localPosition = start + offset;
                };
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () =>
            {
                var start = t.anchoredPosition3D;
                return k => t.anchoredPosition3D = Vector3.LerpUnclamped(start, endValue, k);
            });
        }

        private static Tweener Colour(Graphic g, float duration, Func<Color, Color> end)
        {
            return To(g, duration, () =>
            {
                var start = g.color;
                var target = end(start);
                return k => g.color = Lerp(start, target, k);
            });
        }

        private static Color Lerp(Color a, Color b, float k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) => Colour(g, duration, s => endValue);
        public static Tweener DOFade(this Graphic g, float endValue, float duration) => Colour(g, duration, s => new Color(s.r, s.g, s.b, endValue));
    }

    internal static class Easing
    {
        public static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            const float pi = (float)Math.PI;

            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * pi / 2f);
                case Ease.OutSine: return (float)Math.Sin(t * pi / 2f);
                case Ease.InOutSine: return -((float)Math.Cos(pi * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (float)Math.Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InQuart: return (float)Math.Pow(t, 4);
                case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * (float)Math.Pow(t, 4) : 1f - (float)Math.Pow(-2f * t + 2f, 4) / 2f;
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16f * (float)Math.Pow(t, 5) : 1f - (float)Math.Pow(-2f * t + 2f, 5) / 2f;
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1f) / 2f;
                case Ease.InElastic: return t <= 0f || t >= 1f ? t : -(float)Math.Pow(2, 10 * t - 10) * (float)Math.Sin((t * 10 - 10.75) * (2 * pi / 3));
                case Ease.OutElastic: return t <= 0f || t >= 1f ? t : (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * 10 - 0.75) * (2 * pi / 3)) + 1f;
                case Ease.InOutElastic: return t < 0.5f ? Evaluate(Ease.InElastic, 2 * t) / 2f : 0.5f + Evaluate(Ease.OutElastic, 2 * t - 1) / 2f;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: return 1f + (s + 1) * (float)Math.Pow(t - 1, 3) + s * (float)Math.Pow(t - 1, 2);
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, 2 * t) / 2f : 0.5f + Evaluate(Ease.OutBack, 2 * t - 1) / 2f;
                case Ease.InBounce: return 1f - Evaluate(Ease.OutBounce, 1f - t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                case Ease.InOutBounce: return t < 0.5f ? (1f - Evaluate(Ease.OutBounce, 1f - 2f * t)) / 2f : (1f + Evaluate(Ease.OutBounce, 2f * t - 1f)) / 2f;
                // The Flash eases fall here and become a step, 0 before t = 0.5 and 1 from it.
                // DOTween's Flash eases instead flash back and forth over the tween.
                default: return t >= 1f ? 1f : t < 0.5f ? 0f : 1f;
            }
        }
    }
}
