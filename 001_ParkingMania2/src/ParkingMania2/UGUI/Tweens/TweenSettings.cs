/*
 * A serializable ease and delay pair that builds a new TweenParams for applying to a tween through
 * SetAs.
 */
using System;

using DG.Tweening;

namespace ParkingMania2.UGUI.Tweens
{
    [Serializable]
    public class TweenSettings
    {
        public Ease Ease = Ease.Linear;
        public float Delay;

        public TweenParams GeTweenParams()
        {
            return new TweenParams()
                .SetDelay(Delay)
                .SetEase(Ease);
        }
    }
}
