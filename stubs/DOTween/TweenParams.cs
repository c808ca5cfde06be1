// Small replacement for DOTween, written from the game's calls: settings kept to be applied to tweens with SetAs.
namespace DG.Tweening
{
    public class TweenParams
    {
        internal float delay;
        internal Ease ease = DOTween.defaultEaseType;

        public TweenParams SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }
}
