// Stand-in for DOTween: the DO* shortcuts that tween the engine's Transform, CanvasGroup and UI Graphic properties.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random Random = new System.Random();

        /// <summary>Kills the playing tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration).SetTarget(target);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            To(() => target.color, v => target.color = v, new Color(0, 0, 0, endValue), duration,
               (a, b, t) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * t), target);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            To(() => target.color, v => target.color = v, endValue, duration,
               (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t), target);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(() => target.position, v => target.position = v, endValue, duration, (a, b, t) =>
            {
                var v = Lerp(a, b, t);
                return snapping ? new Vector3((float) Math.Round(v.x), (float) Math.Round(v.y), (float) Math.Round(v.z)) : v;
            }, target);

        /// <summary>
        /// DOTween's DOMoveX and DOMoveY take an optional snapping argument; this stub's versions
        /// take none.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.position.x, x =>
            {
                var p = target.position;
                p.x = x;
                target.position = p;
            }, endValue, duration).SetTarget(target);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.position.y, y =>
            {
                var p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration).SetTarget(target);

        /// <summary>Turns each axis the short way to the end angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            To(() => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, AngleLerp, target);

        /// <summary>
        /// DOTween's DORotate and DOLocalRotate take a RotateMode argument; this stub's versions
        /// take none and always use the short-way turn per axis.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            To(() => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, AngleLerp, target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp, target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Swings the scale towards start + punch and back, vibrato times a second, fading to the start
        /// value; elasticity (0..1) scales the swings past the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var swings = Math.Max(1, (int) (vibrato * duration));
            return To(() => target.localScale, v => target.localScale = v, punch, duration, (a, p, t) =>
            {
                var wave = (float) Math.Sin(Math.PI * swings * t) * (1 - t);
                return Lerp(a, Add(a, p), wave < 0 ? wave * elasticity : wave);
            }, target);
        }

        /// <summary>Shakes the scale by up to strength along random directions, vibrato times a second, fading
        /// to the start value.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10)
        {
            // DOTween's DOShakeScale also takes randomness and fadeOut arguments; this stub has
            // neither and always fades the shake out.
            var steps = Math.Max(2, (int) (vibrato * duration));
            var offsets = new Vector3[steps + 1];
            for (var i = 1; i < steps; i++)
            {
                var fade = strength * (1 - (float) i / steps);
                offsets[i] = new Vector3(RandomUnit() * fade, RandomUnit() * fade, RandomUnit() * fade);
            }

            return To(() => target.localScale, v => target.localScale = v, Vector3.zero, duration, (a, _, t) =>
            {
                var at = Math.Max(0, Math.Min(t, 1)) * steps;
                var i = Math.Min((int) at, steps - 1);
                return Add(a, Lerp(offsets[i], offsets[i + 1], at - i));
            }, target).SetEase(Ease.Linear);
        }

        static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate, object target) =>
            new TweenerCore<T, T, NoOptions>(getter, setter, endValue, duration, evaluate).SetTarget(target);

        static float RandomUnit() => (float) (Random.NextDouble() * 2 - 1);

        static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        static Vector3 AngleLerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(a.x + Delta(a.x, b.x) * t, a.y + Delta(a.y, b.y) * t, a.z + Delta(a.z, b.z) * t);

        static float Delta(float from, float to)
        {
            var d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }
}
