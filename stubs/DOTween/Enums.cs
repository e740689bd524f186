// Stand-in for DOTween's Ease, LoopType and RotateMode (DG.Tweening asset, not rebuilt): the members the game uses.
namespace DG.Tweening
{
    /// <summary>
    /// Members keep DOTween's names but not its numbers, because most of DOTween's eases are left
    /// out (InOutSine is 2 here, 4 in DOTween), so an ease stored or cast as an int does not carry
    /// across.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InOutSine,
        InCubic,
        OutCubic,
        OutQuint,
        InCirc,
        OutCirc,
        OutBack,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast
    }

    internal static class EaseCurve
    {
        /// <summary>The eased position of a fraction 0..1; Unset is the default out-quad curve.</summary>
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -(System.MathF.Cos(System.MathF.PI * t) - 1f) / 2f;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutQuint:
                    return 1f - System.MathF.Pow(1f - t, 5f);
                case Ease.InCirc:
                    return 1f - System.MathF.Sqrt(1f - t * t);
                case Ease.OutCirc:
                    return System.MathF.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.OutBack:
                    {
                        const float overshoot = 1.70158f;
                        float u = t - 1f;
                        return 1f + (overshoot + 1f) * u * u * u + overshoot * u * u;
                    }
                case Ease.OutBounce:
                    return OutBounce(t);
                // Unset always gives out-quad here, whereas DOTween uses its settable default
                // ease, which starts as OutQuad.
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
