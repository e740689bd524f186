// Part of the DOTween stand-in (DG.Tweening asset, not rebuilt): the tweeners behind DOTween.To and
// the Transform shortcuts (value, rotation, shake and punch).
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly T givenEnd;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T startValue;
        T endValue;

        public ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            givenEnd = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            startValue = getter();
            endValue = isRelative ? add(startValue, givenEnd) : givenEnd;
        }

        internal override void Apply(float fraction)
        {
            if (fraction >= 1f)
            {
                setter(endValue);
            }
            else if (fraction <= 0f)
            {
                setter(startValue);
            }
            else
            {
                setter(lerp(startValue, endValue, EaseCurve.Evaluate(ease, fraction)));
            }
        }
    }

    /// <summary>Turns a transform's local Euler angles; Fast takes the shorter way round on each axis.</summary>
    internal sealed class RotateTweener : Tweener
    {
        readonly Transform transform;
        readonly Vector3 givenEnd;
        Vector3 startValue;
        Vector3 change;

        public RotateTweener(Transform transform, Vector3 endValue, float duration)
        {
            this.transform = transform;
            target = transform;
            givenEnd = endValue;
            this.duration = duration;
        }

        internal override void Startup()
        {
            startValue = transform.localEulerAngles;
            if (isRelative)
            {
                change = givenEnd;
                return;
            }
            change = new Vector3(Shortest(givenEnd.x - startValue.x), Shortest(givenEnd.y - startValue.y), Shortest(givenEnd.z - startValue.z));
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }

        internal override void Apply(float fraction)
        {
            if (fraction >= 1f)
            {
                transform.localRotation = Quaternion.Euler(isRelative ? startValue + change : givenEnd);
            }
            else if (fraction <= 0f)
            {
                transform.localRotation = Quaternion.Euler(startValue);
            }
            else
            {
                transform.localRotation = Quaternion.Euler(startValue + change * EaseCurve.Evaluate(ease, fraction));
            }
        }
    }

    internal enum ShakeProperty
    {
        Position,
        Rotation,
        Scale
    }

    /// <summary>Moves a transform away from where it starts by an offset over time and back to exactly where it started.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly Transform transform;
        readonly ShakeProperty property;
        readonly Func<float, Vector3> offsetAt;
        readonly bool snapping;
        Vector3 startPosition;
        Quaternion startRotation;
        Vector3 startEuler;
        Vector3 startScale;

        public ShakeTweener(Transform transform, ShakeProperty property, float duration, Func<float, Vector3> offsetAt, bool snapping)
        {
            this.transform = transform;
            target = transform;
            this.property = property;
            this.duration = duration;
            this.offsetAt = offsetAt;
            this.snapping = snapping;
        }

        internal override void Startup()
        {
            startPosition = transform.localPosition;
            startRotation = transform.localRotation;
            startEuler = transform.localEulerAngles;
            startScale = transform.localScale;
        }

        internal override void Apply(float fraction)
        {
            bool rest = fraction <= 0f || fraction >= 1f;
            Vector3 offset = rest ? Vector3.zero : offsetAt(EaseCurve.Evaluate(ease, fraction));
            switch (property)
            {
                case ShakeProperty.Position:
                    Vector3 p = startPosition + offset;
                    transform.localPosition = snapping && !rest ? new Vector3(MathF.Round(p.x), MathF.Round(p.y), MathF.Round(p.z)) : p;
                    break;
                case ShakeProperty.Rotation:
                    transform.localRotation = rest ? startRotation : Quaternion.Euler(startEuler + offset);
                    break;
                default:
                    transform.localScale = startScale + offset;
                    break;
            }
        }

        /// <summary>Random offsets, about vibrato a second, fading towards the end when asked, back to none at the end.</summary>
        public static Func<float, Vector3> Shake(float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            int count = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] points = new Vector3[count + 1];
            for (int i = 1; i < count; i++)
            {
                float amount = fadeOut ? (count - i) / (float)count : 1f;
                // Each axis draws its own value in -1..1 times its strength, so points fill a box
                // around the start, unlike DOTween's shake, which picks a direction and turns it
                // by up to the randomness angle between steps.
                points[i] = new Vector3(strength.x * Next(), strength.y * Next(), strength.z * Next()) * amount;
            }
            return t =>
            {
                float f = Math.Max(0f, t) * count;
                int i = (int)f;
                if (i >= count)
                {
                    return points[count];
                }
                return points[i] + (points[i + 1] - points[i]) * (f - i);
            };
        }

        static float Next()
        {
            return (float)(TweenManager.random.NextDouble() * 2.0 - 1.0);
        }

        /// <summary>Swings to the punch and back, smaller each time, ending at rest.</summary>
        public static Func<float, Vector3> Punch(float duration, Vector3 punch, int vibrato)
        {
            int swings = Math.Max(1, (int)Math.Round(vibrato * duration));
            return t => punch * ((1f - t) * MathF.Sin(MathF.PI * swings * t));
        }
    }
}
