// Stand-in for DOTween's DOTween class (DG.Tweening asset, not rebuilt): generic tweens, sequences,
// and kill, pause and play by target or id.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<float>(getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<int>(getter, setter, endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));
        }

        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a)));
        }

        public static Tweener To(Func<Vector4> getter, Action<Vector4> setter, Vector4 endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Vector4>(getter, setter, endValue, duration,
                (a, b, t) => new Vector4(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t),
                (a, b) => new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w)));
        }

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.Kill(targetOrId, complete);
        }

        public static bool IsTweening(object targetOrId)
        {
            return TweenManager.IsTweening(targetOrId);
        }

        public static int Pause(object targetOrId)
        {
            return TweenManager.SetPlaying(targetOrId, false);
        }

        public static int Play(object targetOrId)
        {
            return TweenManager.SetPlaying(targetOrId, true);
        }
    }
}
