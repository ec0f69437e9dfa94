// Small working replacement for DOTween (DG.Tweening), which no registry here serves: only the
// members that src/ calls, written from src/'s calls. A tween starts when it is made, moves its
// value from where it was to the end along its ease as the player's frames pass, sets the end value
// exactly, then calls OnComplete; Kill stops it without OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Plugins.Options { }

namespace DG.Tweening
{
    // OutQuad is the default ease; Flash's flashes are not modelled, it moves linearly.
    public enum Ease { OutQuad, OutBack, InOutCubic, InCubic, InExpo, Flash }

    public class Tween
    {
        internal float duration, elapsed;
        internal Ease ease;
        internal Action<float> apply;
        internal Action onComplete;

        public void Kill() => DOTween.tweens.Remove(this);
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween))
                {
                    continue;
                }
                tween.elapsed += deltaTime;
                var x = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
                if (x < 1)
                {
                    tween.apply(Evaluate(tween.ease, x));
                    continue;
                }
                tween.apply(1);
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }

        private static float Evaluate(Ease ease, float x) => ease switch
        {
            Ease.OutBack => 1 + 2.70158f * (x - 1) * (x - 1) * (x - 1) + 1.70158f * (x - 1) * (x - 1),
            Ease.InOutCubic => x < .5f ? 4 * x * x * x : 1 - (2 - 2 * x) * (2 - 2 * x) * (2 - 2 * x) / 2,
            Ease.InCubic => x * x * x,
            Ease.InExpo => x == 0 ? 0 : (float)Math.Pow(2, 10 * x - 10),
            Ease.Flash => x,
            _ => 1 - (1 - x) * (1 - x),
        };
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            var from = target.color;
            return To(duration, e => target.color = Lerp(from, endValue, e));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            var from = target.color;
            return To(duration, e => target.color = Lerp(from, endValue, e));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.position;
            return To(duration, e => target.position = from * (1 - e) + endValue * e);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return To(duration, e => target.localScale = from * (1 - e) + endValue * e);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.eulerAngles;
            return To(duration, e => target.eulerAngles = from * (1 - e) + endValue * e);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            var from = target.localScale;
            return To(duration, e => target.localScale = from + punch * Swing(e, vibrato, elasticity));
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            var from = target.eulerAngles;
            return To(duration, e => target.eulerAngles = from + punch * Swing(e, vibrato, elasticity));
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        // Tweens play as soon as they are made.
        public static T Play<T>(this T tween) where T : Tween => tween;

        private static Tweener To(float duration, Action<float> apply)
        {
            var tween = new Tweener { duration = duration, apply = apply };
            DOTween.tweens.Add(tween);
            return tween;
        }

        private static Color Lerp(Color from, Color to, float e)
            => new Color(from.r * (1 - e) + to.r * e, from.g * (1 - e) + to.g * e, from.b * (1 - e) + to.b * e, from.a * (1 - e) + to.a * e);

        // Swings vibrato + 1 half-waves that die out and end at zero; the swings back past the
        // start are scaled by the elasticity.
        private static float Swing(float e, int vibrato, float elasticity)
        {
            var swing = (float)Math.Sin(e * Math.PI * (vibrato + 1)) * (1 - e);
            return swing < 0 ? swing * Math.Min(elasticity, 1) : swing;
        }
    }
}
