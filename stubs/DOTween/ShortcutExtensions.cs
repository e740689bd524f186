// Stand-in for DOTween's Transform shortcuts and DOKill (DG.Tweening asset, not rebuilt): tweens
// whose target is the transform they move, turn, scale or shake.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Add(target, new ValueTweener<Vector3>(() => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v,
                endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Add(target, new ValueTweener<float>(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = snapping ? MathF.Round(x) : x;
                target.localPosition = p;
            }, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Add(target, new ValueTweener<float>(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = snapping ? MathF.Round(y) : y;
                target.localPosition = p;
            }, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.Add(new RotateTweener(target, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Add(target, new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v,
                endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato)
        {
            return TweenManager.Add(new ShakeTweener(target, ShakeProperty.Rotation, duration,
                ShakeTweener.Punch(duration, punch, vibrato), false));
        }

        /// <summary>
        /// The randomness argument is ignored here, and so it is in DOShakeRotation and
        /// DOShakeScale, whereas DOTween uses it to limit how far the shake direction turns from
        /// one step to the next.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return TweenManager.Add(new ShakeTweener(target, ShakeProperty.Position, duration,
                ShakeTweener.Shake(duration, new Vector3(strength, strength, strength), vibrato, fadeOut), snapping));
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            return TweenManager.Add(new ShakeTweener(target, ShakeProperty.Rotation, duration,
                ShakeTweener.Shake(duration, strength, vibrato, fadeOut), false));
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90f)
        {
            return TweenManager.Add(new ShakeTweener(target, ShakeProperty.Scale, duration,
                ShakeTweener.Shake(duration, new Vector3(strength, strength, strength), vibrato, true), false));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        static Tweener Add(Transform target, Tweener tweener)
        {
            tweener.target = target;
            return TweenManager.Add(tweener);
        }

        static Vector3 Snap(Vector3 v)
        {
            return new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z));
        }
    }
}
