// Part of the DOTween stand-in (DG.Tweening asset, not rebuilt): the running tweens, moved on once a
// frame by the engine loop's Updating event and dropped when the engine resets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> active = new List<Tween>();
        /// <summary>
        /// Shakes draw from this generator, which is seeded with 0 and set back to seed 0 by Clear,
        /// so they give the same offsets again after each reset; DOTween draws from Unity's random
        /// source.
        /// </summary>
        internal static System.Random random = new System.Random(0);

        static TweenManager()
        {
            EngineLoop.Updating += Update;
            EngineLoop.Resetting += Clear;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            active.Remove(t);
        }

        static void Clear()
        {
            foreach (Tween t in active)
            {
                Kill(t);
            }
            active.Clear();
            random = new System.Random(0);
        }

        static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || !t.isPlaying)
                {
                    continue;
                }
                UnityEngine.Object o = t.target as UnityEngine.Object;
                if (!ReferenceEquals(o, null) && o == null)
                {
                    Remove(t);
                    Kill(t);
                    continue;
                }
                try
                {
                    t.elapsed += deltaTime;
                    t.Goto(t.elapsed);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Remove(t);
                    Kill(t);
                    continue;
                }
                if (t.isComplete && !t.killed)
                {
                    Remove(t);
                    Kill(t);
                }
            }
        }

        static void Kill(Tween t)
        {
            t.killed = true;
            if (t is Sequence s)
            {
                s.KillChildren();
            }
        }

        static bool Matches(Tween t, object targetOrId)
        {
            return Same(t.id, targetOrId) || Same(t.target, targetOrId);
        }

        static bool Same(object a, object b)
        {
            if (a == null || b == null)
            {
                return false;
            }
            if (a is UnityEngine.Object || b is UnityEngine.Object)
            {
                return ReferenceEquals(a, b);
            }
            return a.Equals(b);
        }

        internal static int Kill(object targetOrId, bool complete)
        {
            int count = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || !Matches(t, targetOrId))
                {
                    continue;
                }
                if (complete && t.loops >= 0)
                {
                    t.Goto(t.FullDuration);
                }
                Remove(t);
                Kill(t);
                count++;
            }
            return count;
        }

        internal static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in active)
            {
                if (!t.killed && Matches(t, targetOrId))
                {
                    return true;
                }
            }
            return false;
        }

        internal static int SetPlaying(object targetOrId, bool playing)
        {
            int count = 0;
            foreach (Tween t in active)
            {
                if (!t.killed && t.isPlaying != playing && Matches(t, targetOrId))
                {
                    t.isPlaying = playing;
                    count++;
                }
            }
            return count;
        }
    }
}
