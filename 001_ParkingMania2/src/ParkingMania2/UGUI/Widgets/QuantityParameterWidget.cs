//( ParkingMania )

using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Animates a whole-number counter shown in a text label, plus a glow image that flashes when
    /// items are added. SetContent pauses one reusable DOTween tweener and retargets it from the
    /// old value to the new one. Each tween step goes through SetCurrentValue into the CurrentValue
    /// property, which redraws the label through the formatter only when the number changes. When
    /// the old and new values are equal, the start and complete events fire right away around a
    /// direct set. The tweener is made in Awake or again in SetContent, completed on disable and
    /// killed on destroy.
    /// </summary>
    public class QuantityParameterWidget : VehicleParameterWidget
    {
        //	Events

        public event Action ChangeCurrentValueStart;
        public event Action ChangeCurrentValueComplete;

        //	Properties

        public override bool IsPlaying
        {
            get
            {
                // A missing tweener, before Awake or after it is killed, counts as not playing.
                return ((_currentValueTweener != null) && _currentValueTweener.IsPlaying());
            }
        }
        public virtual bool IsComplete
        {
            get
            {
                // A missing tweener counts as complete, so a widget with nothing to animate
                // reports itself finished.
                return ((_currentValueTweener == null) || _currentValueTweener.IsComplete());
            }
        }

        protected long CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {
                // Tween steps often repeat the same long value across frames. This check keeps the
                // label from being formatted again when nothing changed.
                if (_currentValue != value)
                {
                    var oldValue = _currentValue;
                    var newValue = _currentValue = value;

                    DoCurrentValueChanged(newValue, oldValue);
                }
            }
        }

        // Fields

        [SerializeField]
        protected Image _itemIconGlow;

        [SerializeField]
        protected float _addItemAlpha = 0;
        [SerializeField]
        protected float _removeItemAlpha = 0;

        /// <summary>
        /// These are public fields, so Unity serializes them and they can be set per instance.
        /// ANIMATION_TIME_MULTIPLIER and ANIMATION_TIME_MAX set the counter duration here.
        /// QuantityProgressBarWidget also uses ANIMATION_TIME_MIN and ANIMATION_TIME_MAX for its
        /// bar.
        /// </summary>
        public float ANIMATION_TIME_MULTIPLIER = 0.05f;
        public float ANIMATION_TIME_MAX = 2f;
        public float ANIMATION_TIME_MIN = 2f;

        protected Tweener _currentValueTweener;

        protected long _currentValue;

        protected Func<long, string> _currentValueFormatterFunc;

        //	MonoBehaviour

        protected override void Awake()
        {
            base.Awake();

            if (_itemIconGlow != null)
            {
                // Subtracting the current alpha makes the glow fully transparent while keeping its
                // RGB, so it starts hidden until DoItemAdded raises it.
                _itemIconGlow.color -= new Color(0, 0, 0, _itemIconGlow.color.a);
            }

            // The default formatter prints the number with the invariant culture. A formatter set
            // earlier through SetCurrentValueFormatterFunc is kept.
            if (_currentValueFormatterFunc == null)
                _currentValueFormatterFunc = (currentValue) => 
                    ( currentValue.ToString(System.Globalization.CultureInfo.InvariantCulture) );

            CreateTweeners();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Completing a running tween jumps the counter to its target, so a widget disabled
            // mid-animation is left on its final value.
            if ((_currentValueTweener != null) && _currentValueTweener.IsPlaying())
                _currentValueTweener.Complete();
        }

        protected override void OnDestroy()
        {
            // Tweeners are killed before the formatter is cleared. DestroyTweeners uses
            // Kill(false), which does not complete the tween first.
            DestroyTweeners();

            _currentValueFormatterFunc = null;

            base.OnDestroy();
        }

        protected virtual void LateUpdate()
        {
            var deltaTime = Time.unscaledDeltaTime;
            
            UpdateItemGlow(deltaTime);
        }

        //	Publilc

        public void DoItemAdded()
        {
            if (_itemIconGlow == null)
                return;

            // Each call raises alpha by _addItemAlpha, but only while alpha is below 1.
            // UpdateItemGlow then lowers it each frame, so the glow flashes and fades.
            if (_itemIconGlow.color.a < 1)
            {
                _itemIconGlow.color += new Color(0, 0, 0, _addItemAlpha);
            }
        }

        public virtual void SetContent(long newValue)
        {
            // Starts from the value now on the label, so a call during a running tween carries on
            // from where the counter is.
            SetContent(GetCurrentValue(), newValue);
        }

        public override void SetContent(long oldValue, long newValue)
        {
            base.SetContent(oldValue, newValue);

            // Rebuilds the tweener if it was killed, so the Pause and ChangeValues calls below
            // always have a target.
            CreateTweeners();

            _currentValueTweener.Pause();

            if (oldValue != newValue)
            {
                // ChangeValues retargets the same tweener from oldValue to newValue. With the
                // defaults, going from 10 to 30 takes 20 × 0.05 = 1 second.
                _currentValueTweener.ChangeValues(oldValue, newValue, GetCurrentValueTweenDuration(oldValue, newValue)).Play();
            }
            else
            {
                // No animation is needed, but listeners still get the start and complete pair, and
                // the label is set directly.
                DoChangeCurrentValueStart();

                SetCurrentValue(newValue);

                DoChangeCurrentValueComplete();
            }
        }

        public void SetCurrentValueFormatterFunc(Func<long, string> currentValueFormatterFunc)
        {
            _currentValueFormatterFunc = currentValueFormatterFunc;

            ForceUpdateCurrentValueLabel();
        }

        public virtual void ForceUpdateCurrentValueLabel()
        {
            UpdateCurrentValueLabel(CurrentValue);
        }

        public override void Pause()
        {
            base.Pause();

            if (_currentValueTweener != null)
                _currentValueTweener.Pause();
        }

        public override void Play()
        {
            base.Play();

            if (_currentValueTweener != null)
                _currentValueTweener.Play();
        }

        //	Virtual

        protected virtual void CreateTweeners()
        {
            // Built once with zero duration and paused; SetContent supplies the real endpoints and
            // duration. SetUpdate(true) runs it on unscaled time. SetAutoKill(false) keeps it
            // reusable after completion. OnKill clears the field so CreateTweeners can build it
            // again.
            if (_currentValueTweener == null)
                _currentValueTweener = DOTween.To(GetCurrentValue, SetCurrentValue, 0, 0)
                    .SetUpdate(true)
                    .SetEase(Ease.Linear)
                    .SetAutoKill(false)
                    .OnStart(DoChangeCurrentValueStart)
                    .OnComplete(DoChangeCurrentValueComplete)
                    .OnKill(() => _currentValueTweener = null)
                    .Pause();
        }

        protected virtual void DestroyTweeners()
        {
            if (_currentValueTweener != null)
            {
                _currentValueTweener.Kill(false);

                _currentValueTweener = null;
            }
        }

        protected virtual void DoChangeCurrentValueStart()
        {
            if (ChangeCurrentValueStart != null)
            {
                ChangeCurrentValueStart();
            }
        }
        protected virtual void DoChangeCurrentValueComplete()
        {
            if (ChangeCurrentValueComplete != null)
            {
                ChangeCurrentValueComplete();
            }
        }

        /// <summary>
        /// This two-argument override is separate from the one-argument SetCurrentValue below,
        /// which is the tween setter.
        /// </summary>
        protected override void SetCurrentValue(long oldValue, long newValue)
        {
            //do nothing
        }
        protected override void SetDeltaValue(long oldValue, long newValue)
        {
            //do nothing
        }

        protected override void DoAddition(long oldValue, long newValue)
        {
            //do nothing
        }
        protected override void DoSubtraction(long oldValue, long newValue)
        {
            //do nothing
        }
        protected override void DoEqual(long oldValue, long newValue)
        {
            //do nothing
        }

        protected virtual long GetCurrentValue()
        {
            return CurrentValue;
        }
        /// <summary>
        /// This is the setter passed to DOTween. Every tween step lands here and goes through the
        /// CurrentValue change check.
        /// </summary>
        protected virtual void SetCurrentValue(long value)
        {
            CurrentValue = value;
        }
        protected virtual void DoCurrentValueChanged(long newValue, long oldValue)
        {
            UpdateCurrentValueLabel(newValue);
        }
        protected virtual float GetCurrentValueTweenDuration(long oldValue, long newValue)
        {
            // The duration grows with the size of the change and is then capped. Going from 10 to
            // 100 gives 90 × 0.05 = 4.5, cut to ANIMATION_TIME_MAX, 2 seconds.
            var duration = Mathf.Abs(newValue - oldValue)*ANIMATION_TIME_MULTIPLIER;

            duration = Mathf.Min(duration, ANIMATION_TIME_MAX);

            return duration;
        }

        protected virtual void UpdateCurrentValueLabel(long currentValue)
        {
            _currentValueLabel.text = _currentValueFormatterFunc(currentValue);
        }

        protected virtual void UpdateItemGlow(float deltaTime)
        {
            if (_itemIconGlow == null)
                return;

            // Lowers the glow by a fixed _removeItemAlpha step on each LateUpdate while any alpha
            // remains.
            if (_itemIconGlow.color.a > 0)
            {
                _itemIconGlow.color -= new Color(0, 0, 0, _removeItemAlpha);
            }
        }
    }
}
