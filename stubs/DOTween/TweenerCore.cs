// Small replacement for DOTween, written from the game's calls: the tweener of a value of type T through a getter and setter.
using System;

namespace DG.Tweening.Core
{
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        // Unclamped interpolation, so eases that overshoot (Back, Elastic) go past the ends.
        private readonly Func<T, T, float, T> _lerp;
        private T _startValue, _endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
            this.duration = duration;
        }

        internal override void Startup()
        {
            startupDone = true;
            _startValue = _getter();
        }

        internal override void Apply(float time)
        {
            // With no duration there is only the start (rewound) and the end (complete).
            var t = duration > 0 ? EaseManager.Evaluate(ease, time / duration) : (isComplete ? 1f : 0f);
            _setter(_lerp(_startValue, _endValue, t));
        }

        internal override void SetFrom()
        {
            var from = _endValue;
            _endValue = _getter();
            _startValue = from;
            startupDone = true;
            _setter(from);
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            return ChangeValues(newStartValue, _endValue, newDuration);
        }

        public override Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false)
        {
            if (!startupDone || snapStartValue)
                Startup();
            return ChangeValues(_startValue, newEndValue, newDuration);
        }

        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f)
        {
            if (!active)
                return this;
            _startValue = Convert(newStartValue);
            _endValue = Convert(newEndValue);
            startupDone = true;
            if (newDuration > 0)
                duration = newDuration;
            Rewind(false);
            return this;
        }

        private static T Convert(object value)
        {
            return value is T typed ? typed : (T)System.Convert.ChangeType(value, typeof(T));
        }
    }
}
