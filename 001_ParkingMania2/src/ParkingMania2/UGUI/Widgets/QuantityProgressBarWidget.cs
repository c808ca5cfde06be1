//( ParkingMania )

using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Adds a second, float-valued tweener that drives a ProgressBar beside the inherited counter.
    /// The counter is shown as "current/required", both measured from an offset. Every SetContent
    /// and SetProgressContent overload leads into the four-argument SetContent. That method first
    /// retargets the counter through the base class, then pauses and retargets the progress tweener
    /// the same way. When the required amount minus the offset is zero or less, the numeric label
    /// is hidden and the max-rank label is shown. IsPlaying and IsComplete take both tweeners into
    /// account.
    /// </summary>
    public class QuantityProgressBarWidget : QuantityParameterWidget
    {
        //	Events

        public event Action ChangeCurrentProgressValueStart;
        public event Action ChangeCurrentProgressValueComplete;

        //	Properties

        protected long ValueOffset
        {
            get;
            set;
        }
        protected long RequiredValue
        {
            get;
            set;
        }

        /// <summary>
        /// These hold the last start and target given to the four-argument SetContent. The
        /// counter-only overloads reuse NewProgressBarValue, so the bar keeps heading to its last
        /// target.
        /// </summary>
        protected float OldProgressBarValue
        {
            get;
            set;
        }
        protected float NewProgressBarValue
        {
            get;
            set;
        }

        public override bool IsPlaying
        {
            get
            {
                // Playing if either tweener is playing. IsComplete below needs both to be complete
                // or absent.
                return (base.IsPlaying || ((_currentProgressBarValueTweener != null) && _currentProgressBarValueTweener.IsPlaying()));
            }
        }
        public override bool IsComplete
        {
            get
            {
                return (base.IsComplete && ((_currentProgressBarValueTweener == null) || _currentProgressBarValueTweener.IsComplete()));
            }
        }

        protected float CurrentProgressBarValue
        {
            get
            {
                return _currentProgressBarValue;
            }
            set
            {
                // Any real float difference counts as a change and redraws through
                // DoCurrentProgressBarValueChanged.
                if (Math.Abs(_currentProgressBarValue - value) > float.Epsilon)
                {
                    var oldValue = _currentProgressBarValue;
                    var newValue = _currentProgressBarValue = value;

                    DoCurrentProgressBarValueChanged(newValue, oldValue);
                }
            }
        }

        // Fields

        [SerializeField]
        protected TMPro.TextMeshProUGUI _rankMaxLabel;
        [SerializeField]
        protected ProgressBar _progressBar;

        // Private

        private Tweener _currentProgressBarValueTweener;

        private float _currentProgressBarValue;

        //	MonoBehaviour

        protected override void OnDisable()
        {
            base.OnDisable();

            // As with the counter, a running progress tween jumps to its end when the widget is
            // disabled.
            if ((_currentProgressBarValueTweener != null) && _currentProgressBarValueTweener.IsPlaying())
                _currentProgressBarValueTweener.Complete();
        }

        //	Publilc

        public override void SetContent(long newValue)
        {
            SetContent(GetCurrentValue(), newValue, GetCurrentProgressBarValue(), NewProgressBarValue);
        }
        public override void SetContent(long oldValue, long newValue)
        {
            SetContent(oldValue, newValue, GetCurrentProgressBarValue(), NewProgressBarValue);
        }

        public virtual void SetProgressContent(float newProgressValue)
        {
            // NewValue comes from the base class, so a progress-only update keeps the counter
            // heading to its existing target.
            SetContent(GetCurrentValue(), NewValue, GetCurrentProgressBarValue(), newProgressValue);
        }
        public virtual void SetProgressContent(float oldProgressValue, float newProgressValue)
        {
            SetContent(GetCurrentValue(), NewValue, oldProgressValue, newProgressValue);
        }

        public virtual void SetContent(long oldValue, long newValue, float oldProgressBarValue, float newProgressBarValue)
        {
            // base.SetContent calls the overridden CreateTweeners, so
            // _currentProgressBarValueTweener exists before it is paused below.
            base.SetContent(oldValue, newValue);

            OldProgressBarValue = oldProgressBarValue;
            NewProgressBarValue = newProgressBarValue;

            _currentProgressBarValueTweener.Pause();

            if (Math.Abs(oldProgressBarValue - newProgressBarValue) > float.Epsilon)
            {
                // With the defaults, going from 0.25 to 0.75 gives max(2, 0.5 × 2) = 2 seconds.
                _currentProgressBarValueTweener.ChangeValues(oldProgressBarValue, newProgressBarValue, GetProgressBarValueTweenDuration(oldProgressBarValue, newProgressBarValue)).Play();
            }
            else
            {
                // When the values are equal, the start and complete pair fires around a direct
                // set, as for the counter.
                DoChangeCurrentProgressValueStart();

                SetCurrentProgressBarValue(newProgressBarValue);

                DoChangeCurrentProgressValueComplete();
            }
        }

        public virtual void SetRequiredValue(long requiredValue)
        {
            RequiredValue = requiredValue;

            // Example: CurrentValue 150, RequiredValue 200 and offset 100 show "50/100".
            UpdateCurrentValueLabel(CurrentValue - ValueOffset, RequiredValue - ValueOffset);
        }

        public virtual void SetValueOffset(long offset)
        {
            ValueOffset = offset;

            UpdateCurrentValueLabel(CurrentValue - ValueOffset, RequiredValue - ValueOffset);
        }

        public override void Pause()
        {
            base.Pause();

            if (_currentProgressBarValueTweener != null)
                _currentProgressBarValueTweener.Pause();
        }

        public override void Play()
        {
            base.Play();

            if (_currentProgressBarValueTweener != null)
                _currentProgressBarValueTweener.Play();
        }

        //	Virtual

        protected override void CreateTweeners()
        {
            base.CreateTweeners();

            if (_currentProgressBarValueTweener == null)
                _currentProgressBarValueTweener = DOTween.To(GetCurrentProgressBarValue, SetCurrentProgressBarValue, 0, 1)
                    .SetUpdate(true)
                    .SetAutoKill(false)
                    .OnStart(DoChangeCurrentProgressValueStart)
                    .OnComplete(DoChangeCurrentProgressValueComplete)
                    .OnKill(() => _currentProgressBarValueTweener = null)
                    .Pause();
        }

        protected override void DestroyTweeners()
        {
            // The progress tweener is killed first, then the base class kills the counter tweener.
            if (_currentProgressBarValueTweener != null)
            {
                _currentProgressBarValueTweener.Kill(false);

                _currentProgressBarValueTweener = null;
            }

            base.DestroyTweeners();
        }

        protected virtual void DoChangeCurrentProgressValueStart()
        {
            if (ChangeCurrentProgressValueStart != null)
            {
                ChangeCurrentProgressValueStart();
            }
        }
        protected virtual void DoChangeCurrentProgressValueComplete()
        {
            if (ChangeCurrentProgressValueComplete != null)
            {
                ChangeCurrentProgressValueComplete();
            }
        }

        protected virtual float GetCurrentProgressBarValue()
        {
            return CurrentProgressBarValue;
        }

        protected void SetCurrentProgressBarValue(float value)
        {
            CurrentProgressBarValue = value;
        }

        protected virtual void DoCurrentProgressBarValueChanged(float newValue, float oldValue)
        {
            UpdateCurrentProgressBarValue(newValue);
        }

        protected virtual float GetProgressBarValueTweenDuration(float oldProgressBarValue, float newProgressBarValue)
        {
            // The result is at least ANIMATION_TIME_MIN, else the distance times
            // ANIMATION_TIME_MAX. With both at 2, going from 0.5 to 1 takes max(2, 1) = 2 seconds,
            // and from 0 to 1.5 takes 3 seconds.
            return Mathf.Max(ANIMATION_TIME_MIN, Mathf.Abs(newProgressBarValue - oldProgressBarValue)*ANIMATION_TIME_MAX);
        }

        protected override void DoCurrentValueChanged(long newValue, long oldValue)
        {
            // Ignores the values passed in and reads CurrentValue, RequiredValue and ValueOffset,
            // so every counter step redraws the ratio label.
            UpdateCurrentValueLabel(CurrentValue - ValueOffset, RequiredValue - ValueOffset);
        }

        protected virtual void UpdateCurrentValueLabel(long currentValue, long requiredValue)
        {
            // Example: RequiredValue 100 with offset 100 gives 0, so the ratio label is hidden and
            // _rankMaxLabel is shown.
            _currentValueLabel.gameObject.SetActive(requiredValue > 0);
            _rankMaxLabel.gameObject.SetActive(requiredValue <= 0);

            _currentValueLabel.text = string.Format("{0}/{1}", currentValue, requiredValue);
        }

        protected virtual void UpdateCurrentProgressBarValue(float currentProgressBarValue)
        {
            _progressBar.Value = currentProgressBarValue;
        }
    }
}
