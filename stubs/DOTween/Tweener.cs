// Small replacement for DOTween, written from the game's calls: a tween of one value between a start and an end.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        /// <summary>Sets the start value (and the duration if positive) and rewinds without pausing.</summary>
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);

        /// <summary>Sets the end value (and the duration if positive) and rewinds without pausing.</summary>
        public abstract Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false);

        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f);

        /// <summary>Swaps start and end: the target jumps to the given end and tweens back to its current value.</summary>
        internal abstract void SetFrom();
    }
}
