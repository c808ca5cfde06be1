// Small replacement for DOTween, written from the game's calls: the ease curves the game uses.
using System;

namespace DG.Tweening.Core
{
    internal static class EaseManager
    {
        private const float BackOvershoot = 1.70158f;
        private const float ElasticPeriod = 0.3f;

        /// <summary>Eased progress for a linear progress t of 0..1.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutQuart: return 1 - (t - 1) * (t - 1) * (t - 1) * (t - 1);
                case Ease.InBack: return t * t * ((BackOvershoot + 1) * t - BackOvershoot);
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1)
                        return t <= 0 ? 0 : 1;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - ElasticPeriod / 4) * (2 * Math.PI) / ElasticPeriod) + 1);
                default: throw new ArgumentOutOfRangeException(nameof(ease));
            }
        }
    }
}
