// Stand-in for DOTween's Sequence (DG.Tweening asset, not rebuilt): tweens and intervals played one
// after another as one tween.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Entry
        {
            public Tween tween;
            public float start;
            public float time = -1f;
        }

        readonly List<Entry> entries = new List<Entry>();
        int currentLoop;
        float currentTime;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            TweenManager.Remove(t);
            t.owner = this;
            entries.Add(new Entry { tween = t, start = duration });
            duration += t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Render(float position, bool done)
        {
            int loop;
            float time;
            if (done || duration <= 0f)
            {
                loop = loops > 0 ? loops - 1 : 0;
                time = duration;
            }
            else
            {
                loop = (int)(position / duration);
                time = position - loop * duration;
            }
            while (currentLoop < loop)
            {
                MoveTo(Backwards(currentLoop) ? 0f : duration);
                currentLoop++;
                if (loopType == LoopType.Restart)
                {
                    Rewind();
                }
            }
            MoveTo(Backwards(loop) ? duration - time : time);
        }

        bool Backwards(int loop)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1;
        }

        void Rewind()
        {
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                Entry e = entries[i];
                if (e.time > 0f)
                {
                    e.tween.Goto(0f);
                    e.time = 0f;
                }
            }
            currentTime = 0f;
        }

        /// <summary>Brings every tween the play head passes to its own time, in play order.</summary>
        void MoveTo(float time)
        {
            if (time >= currentTime)
            {
                foreach (Entry e in entries)
                {
                    if (e.start > time)
                    {
                        break;
                    }
                    Step(e, time);
                }
            }
            else
            {
                for (int i = entries.Count - 1; i >= 0; i--)
                {
                    if (entries[i].time >= 0f)
                    {
                        Step(entries[i], time);
                    }
                }
            }
            currentTime = time;
        }

        static void Step(Entry e, float time)
        {
            float local = System.Math.Min(System.Math.Max(time - e.start, 0f), e.tween.FullDuration);
            if (local != e.time)
            {
                e.time = local;
                e.tween.Goto(local);
            }
        }

        internal void KillChildren()
        {
            foreach (Entry e in entries)
            {
                e.tween.killed = true;
                if (e.tween is Sequence s)
                {
                    s.KillChildren();
                }
            }
        }
    }
}
