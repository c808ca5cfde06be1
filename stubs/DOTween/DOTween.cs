// Small replacement for DOTween, written from the game's calls: the entry points that create tweens and sequences.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public delegate void TweenCallback();

    public static class DOTween
    {
        internal const Ease defaultEaseType = Ease.OutQuad;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return new TweenerCore<long>(getter, setter, endValue, duration, (a, b, t) => (long)System.Math.Round(a + (b - a) * (double)t));
        }

        /// <summary>A tween of a value only the setter sees, from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return To(() => startValue, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills every live tween, completing each first when complete is true; returns how many.</summary>
        public static int KillAll(bool complete = false)
        {
            return TweenManager.KillAll(complete);
        }
    }

    public enum Ease
    {
        Linear,
        OutSine,
        OutQuad,
        InCubic,
        OutQuart,
        OutElastic,
        InBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        TopDown2D
    }
}
