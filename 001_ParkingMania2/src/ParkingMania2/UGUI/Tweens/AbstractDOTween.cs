/*
 * Ties the component's tween lifecycle to a DOTween tween of type T. The subclass builds the tween
 * in GetOrCreateTweener whenever it is created, each update maps normalized time onto the tween's
 * position, and teardown completes and kills it. AbstractDOTweener fixes T to Tweener.
 */
using DG.Tweening;

using UnityEngine;

namespace ParkingMania2.UGUI.Tweens
{
    public abstract class AbstractDOTweener : AbstractDOTween<Tweener>
    {
    }

    public abstract class AbstractDOTween<T> : AbstractTween where T : Tween
    {
        protected T _tween;

        #region unity methods 

        protected override void OnDestroy()
        {
            if (_tween != null)
            {
                // On destroy the tween is only killed, not completed, so it is not first driven to
                // its end.
                _tween.Kill();
                _tween = default(T);
            }

            base.OnDestroy();
        }

        #endregion

        #region tween methods 

        protected override void CreateTween()
        {
            base.CreateTween();

            _tween = GetOrCreateTweener();
        }

        protected override void DestroyTween()
        {
            if (_tween != null)
            {
                // Complete before Kill so the tween lands on its final state and its completion
                // callbacks run.
                _tween.Complete();
                _tween.Kill();
                _tween = default(T);
            }

            base.DestroyTween();
        }

        protected override void UpdateTween()
        {
            if (_tween != null)
            {
                // Example: for a 2 s tween and a normalized time of 0.25 the position is 0.5 s;
                // values outside 0..1 are clamped first.
                _tween.fullPosition = _tween.Duration() * Mathf.Clamp01(_normalizedTime);
            }

            base.UpdateTween();
        }

        protected abstract T GetOrCreateTweener();
        #endregion
    }
}
