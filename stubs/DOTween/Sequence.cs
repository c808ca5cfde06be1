// Small replacement for DOTween, written from the game's calls: a timeline of tweens placed at given times.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// Nested tweens are driven by the sequence only: each is sent to the sequence time minus its insert
    /// time (its own delay is added to that). Its duration is the end of the last nested tween.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<float> _times = new List<float>();
        private readonly List<Tween> _tweens = new List<Tween>();
        private float _lastInsertTime;
        private float _appliedTime;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Insert(float atPosition, Tween tween)
        {
            TweenManager.Remove(tween);
            tween.isSequenced = true;
            tween.isPlaying = false;
            _lastInsertTime = atPosition;
            _times.Add(atPosition + tween.delay);
            tween.delay = 0;
            _tweens.Add(tween);
            var end = _times[_times.Count - 1] + tween.FullDuration;
            if (end > duration)
                duration = end;
        }

        internal void Join(Tween tween)
        {
            Insert(_lastInsertTime, tween);
        }

        internal override void Startup()
        {
            startupDone = true;
        }

        /// <summary>Moving forwards applies the nested tweens in order, backwards in reverse order.</summary>
        internal override void Apply(float time)
        {
            if (duration > 0 && ease != Ease.Linear)
                time = EaseManager.Evaluate(ease, time / duration) * duration;
            var backwards = time < _appliedTime;
            _appliedTime = time;
            for (int n = 0; n < _tweens.Count; n++)
            {
                var i = backwards ? _tweens.Count - 1 - n : n;
                var tween = _tweens[i];
                var local = time - _times[i];
                if (!tween.active || (local < 0 && !tween.startupDone))
                    continue;
                tween.Goto(local);
            }
        }

        internal override void Kill(bool complete)
        {
            base.Kill(complete);
            foreach (var tween in _tweens)
                tween.Kill(false);
        }
    }
}
