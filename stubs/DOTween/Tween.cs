// Stand-in for DOTween: the tween base with its timeline (delay, loops, ease, callbacks), advanced by the engine's frames.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object target;
        public object id;
        public TweenCallback onStart, onUpdate, onComplete, onKill;

        internal float duration, delay, elapsedDelay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal bool isIndependentUpdate, autoKill = true;
        internal bool active = true, isPlaying = true, isSequenced, isComplete, startupDone;
        // Time over all loops; -1 before the first update, so that what sits at time 0 still runs.
        internal float position = -1;

        protected Tween()
        {
            DOTweenComponent.Add(this);
        }

        internal int Loops => isSequenced && loops < 0 ? 1 : loops;
        internal float FullDuration => Loops < 0 ? float.PositiveInfinity : duration * Loops;

        protected virtual void Startup() { }

        /// <summary>Sets the state for the in-loop time `to`, coming from `from` (-1 when the loop restarts).</summary>
        internal abstract void Apply(float from, float to);

        /// <summary>Puts what the tween changes back at its start, as at the beginning of a loop.</summary>
        internal abstract void ResetToStart();

        internal void Advance(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }

            Goto(Math.Max(position, 0) + dt);
            onUpdate?.Invoke();
        }

        /// <summary>Moves to a time over all loops, firing what lies on the way.</summary>
        internal void Goto(float to)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
                onStart?.Invoke();
            }

            to = Math.Max(0, Math.Min(to, FullDuration));
            var from = position;
            if (from == to && from >= 0) return;
            position = to;

            var done = to >= FullDuration;
            LoopAt(to, done, out var toLoop, out var toIn);
            if (from < 0)
                ApplyIn(toLoop, -1, toIn);
            else
            {
                LoopAt(from, from >= FullDuration, out var fromLoop, out var fromIn);
                if (fromLoop == toLoop)
                    ApplyIn(toLoop, fromIn, toIn);
                else if (to < from)
                    ApplyIn(toLoop, duration, toIn);
                else
                {
                    ApplyIn(fromLoop, fromIn, duration);
                    for (var l = Math.Max(fromLoop + 1, toLoop - 1); l < toLoop; l++) Restart(l, duration);
                    Restart(toLoop, toIn);
                }
            }

            if (done && !isComplete)
            {
                isComplete = true;
                onComplete?.Invoke();
            }
        }

        void LoopAt(float t, bool done, out int loop, out float inLoop)
        {
            loop = done ? Loops - 1 : duration > 0 ? (int) (t / duration) : 0;
            inLoop = done ? duration : t - loop * duration;
        }

        void Restart(int loop, float inLoop)
        {
            if (loopType == LoopType.Yoyo)
            {
                ApplyIn(loop, 0, inLoop);
                return;
            }

            ResetToStart();
            ApplyIn(loop, -1, inLoop);
        }

        void ApplyIn(int loop, float from, float to)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                Apply(from < 0 ? -1 : duration - from, duration - to);
            else
                Apply(from, to);
        }

        /// <summary>Back to the start, not playing, as before its first update.</summary>
        internal void RewindTween()
        {
            if (startupDone && position >= 0) ResetToStart();
            position = -1;
            elapsedDelay = 0;
            isComplete = false;
            isPlaying = false;
        }

        internal void KillTween(bool complete)
        {
            if (!active) return;
            if (complete && !float.IsInfinity(FullDuration)) Goto(FullDuration);
            active = false;
            isPlaying = false;
            DOTweenComponent.Remove(this);
            OnKilled();
            onKill?.Invoke();
        }

        internal virtual void OnKilled() { }

        protected float Eased(float inLoop) => EaseManager.Evaluate(easeType, duration > 0 ? inLoop / duration : 1);
    }

    public abstract class Tweener : Tween
    {
    }
}
