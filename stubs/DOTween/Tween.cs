// Small replacement for DOTween, written from the game's calls: the base of tweens and sequences (time, loops, callbacks).
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline of one loop of <c>duration</c> seconds played <c>loops</c> times (-1: forever) after
    /// <c>delay</c>. Playing tweens advance once a frame through the TweenManager; fullPosition jumps to a time
    /// and applies it. OnStart fires when play first begins, OnUpdate on every applied time, OnComplete on
    /// reaching the end, OnRewind on a rewind, OnKill when killed.
    /// </summary>
    public abstract class Tween
    {
        internal float duration, delay, elapsedDelay, fullTime;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = DOTween.defaultEaseType;
        internal bool isIndependentUpdate, isBackwards, startupDone, playedOnce, isComplete, isSequenced;
        internal bool autoKill = true, active = true, isPlaying = true;
        internal TweenCallback onStart, onUpdate, onComplete, onKill, onRewind;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        /// <summary>Time from the start including completed loops; setting it goes there and applies it.</summary>
        public float fullPosition
        {
            get { return fullTime; }
            set
            {
                if (active)
                    Goto(value);
            }
        }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>Reads what the tween needs before its first applied time (start values).</summary>
        internal abstract void Startup();

        /// <summary>Applies a time within one loop (0..duration).</summary>
        internal abstract void Apply(float time);

        internal void Goto(float to)
        {
            if (!startupDone)
                Startup();
            var full = FullDuration;
            fullTime = to < 0 ? 0 : (to > full ? full : to);
            var wasComplete = isComplete;
            isComplete = fullTime >= full;
            Render();
            onUpdate?.Invoke();
            if (isComplete && !wasComplete)
            {
                isPlaying = false;
                onComplete?.Invoke();
            }
        }

        internal void Render()
        {
            var time = fullTime;
            if (loops != 1 && duration > 0)
            {
                var loop = (int)(fullTime / duration);
                if (loops > 0 && loop >= loops)
                    loop = loops - 1;
                time = fullTime - loop * duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                    time = duration - time;
            }
            Apply(time);
        }

        /// <summary>One frame of play: the delay first, then the timeline forwards or backwards.</summary>
        internal void Update(float deltaTime)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                    return;
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!playedOnce)
            {
                playedOnce = true;
                if (!startupDone)
                    Startup();
                onStart?.Invoke();
                if (!active || !isPlaying)
                    return;
            }
            if (isBackwards)
            {
                Goto(fullTime - deltaTime);
                if (fullTime <= 0 && active)
                {
                    isPlaying = false;
                    onRewind?.Invoke();
                }
            }
            else
            {
                Goto(fullTime + deltaTime);
                if (isComplete && autoKill)
                    Kill(false);
            }
        }

        /// <summary>Back to the start, with the start values applied; play runs OnStart again.</summary>
        internal void Rewind(bool andPause)
        {
            if (andPause)
                isPlaying = false;
            elapsedDelay = 0;
            playedOnce = false;
            isComplete = false;
            fullTime = 0;
            if (startupDone)
                Render();
        }

        internal void Complete()
        {
            if (!active || float.IsInfinity(FullDuration))
                return;
            elapsedDelay = delay;
            if (!isComplete)
                Goto(FullDuration);
            if (autoKill)
                Kill(false);
        }

        internal virtual void Kill(bool complete)
        {
            if (!active)
                return;
            if (complete)
                Complete();
            if (!active)
                return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            onKill?.Invoke();
        }
    }
}
