/*
 * A MonoBehaviour that plays an animation by a normalized time from 0 to 1 instead of by the
 * clock. Subclasses override CreateTween, DestroyTween and UpdateTween, while this class passes
 * the time to an optional update callback. Enabling builds the tween, fires the start callback and
 * applies the current time. Update reapplies the time every frame. Disabling fires the complete
 * callback and then destroys the tween, which clears all three callbacks.
 */
using System;

using UnityEngine;

namespace ParkingMania2.UGUI.Tweens
{
    public abstract class AbstractTween : MonoBehaviour, IAbstractTween
    {
        [SerializeField]
        [Range(0f, 1f)]
        protected float _normalizedTime;

        public float NormalizedTime
        {
            get { return _normalizedTime; }
            // The new value is applied at once instead of on the next Update; it is stored
            // unclamped.
            set
            {
                _normalizedTime = value;

                UpdateTween();
            }
        }

        #region unity methods 

        protected virtual void OnEnable()
        {
            CreateTween();

            // Start fires after the tween is built and before the first time is applied.
            DoStart();
            UpdateTween();
        }

        protected virtual void OnDisable()
        {
            // Complete must fire before DestroyTween, because DestroyTween nulls the callbacks; in
            // the reverse order it would never run.
            DoComplete();

            DestroyTween();
        }

        protected virtual void OnDestroy()
        {

        }

        /// <summary>
        /// Reapplying every frame makes changes written straight to _normalizedTime, such as from
        /// the inspector, show up without the setter.
        /// </summary>
        protected virtual void Update()
        {
            UpdateTween();
        }

        #endregion

        private Action _onStart;
        private Action _onComplete;
        private Action<float> _onUpdate;

        /// <summary>
        /// Each callback has a single slot: setting it replaces the previous delegate, and
        /// disabling clears it, so callbacks must be set again before each enable.
        /// </summary>
        public void SetOnStart(Action value)
        {
            _onStart = value;
        }

        public void SetOnComplete(Action value)
        {
            _onComplete = value;
        }

        public void SetOnUpdate(Action<float> value)
        {
            _onUpdate = value;
        }

        /// <summary>
        /// Runs the parameter change, then rebuilds the tween only while enabled; a null action
        /// changes nothing and builds nothing.
        /// </summary>
        protected virtual void SetTweenParameter(Action action)
        {
            if (action != null)
            {
                action.Invoke();

                if (enabled)
                {
                    CreateTween();
                }
            }
        }

        #region tween methods 

        protected virtual void CreateTween()
        {

        }

        protected virtual void DestroyTween()
        {
            // Clearing here means listeners set for one enable do not carry over to the next.
            _onStart = null;
            _onComplete = null;
            _onUpdate = null;
        }

        protected virtual void UpdateTween()
        {
            DoUpdate(_normalizedTime);
        }

        #endregion

        #region do methods 

        protected virtual void DoUpdate(float normalizedValue)
        {
            if (_onUpdate != null)
            {
                _onUpdate(normalizedValue);
            }
        }

        protected void DoStart()
        {
            if (_onStart != null)
            {
                _onStart();
            }
        }

        protected void DoComplete()
        {
            if (_onComplete != null)
            {
                _onComplete();
            }
        }

        #endregion
    }
}
