/*
 * Tween contract: start, complete and per-update callbacks (the update callback receives a float),
 * plus a settable normalized time.
 */
using System;

namespace ParkingMania2.UGUI.Tweens
{
    public interface IAbstractTween
    {
        void SetOnStart(Action value);

        void SetOnComplete(Action value);

        void SetOnUpdate(Action<float> value);

        float NormalizedTime { get; set; }
    }
}
