// Stand-in for DOTween's Tween, Tweener and TweenCallback (DG.Tweening asset, not rebuilt): the
// delay, loops, ease and callbacks every tween shares, run over the engine's frames.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        const float Epsilon = 0.0001f;

        internal object id;
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal bool isRelative;
        internal float duration;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal Sequence owner;
        internal bool isPlaying = true;
        internal bool started;
        internal bool isComplete;
        internal bool killed;
        internal float elapsed;

        internal float LoopedDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal float FullDuration
        {
            get { return delay + LoopedDuration; }
        }

        /// <summary>Takes the start values, the first time the tween leaves its delay.</summary>
        internal abstract void Startup();

        /// <summary>Shows the tween at a position within its loops (delay left out).</summary>
        internal abstract void Render(float position, bool done);

        /// <summary>Moves the tween to a time from its beginning, delay included, and fires its callbacks.</summary>
        internal void Goto(float time)
        {
            float position = time - delay;
            if (position < -Epsilon)
            {
                if (started)
                {
                    Render(0f, false);
                    isComplete = false;
                }
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float looped = LoopedDuration;
            bool done = position >= looped - Epsilon;
            Render(done ? looped : System.Math.Max(position, 0f), done);
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (!done)
            {
                isComplete = false;
            }
            else if (!isComplete)
            {
                isComplete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal override void Render(float position, bool done)
        {
            int loop;
            float fraction;
            if (done || duration <= 0f)
            {
                loop = loops > 0 ? loops - 1 : 0;
                fraction = 1f;
            }
            else
            {
                loop = (int)(position / duration);
                fraction = (position - loop * duration) / duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }
            Apply(fraction);
        }

        /// <summary>Sets the target to a fraction 0..1 of one loop: 0 is exactly the start, 1 exactly the end.</summary>
        internal abstract void Apply(float fraction);
    }
}
