//( ParkingMania )

using System;

using UniRx;

using UnityEngine;

using DG.Tweening;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Turns the progress bar widget into a level-progress preview. A signed delta number and two
    /// extra bars show how a pending change would move progress, colored by the sign of the delta.
    /// Delta values set while either tween is playing wait until playback stops, through a UniRx
    /// subscription that watches IsPlaying. When a tween completes, its new value is copied into
    /// the old one, so the next preview is measured from the finished position. LateUpdate copies
    /// IsPlaying into an animator bool, and level numbers and the upgrade flag go to a
    /// LevelStarsWidget.
    /// </summary>
    public class VehicleLevelPropgressBarWidget : QuantityProgressBarWidget
    {
        //	Properties

        protected override string DeltaValueFormat
        {
            get
            {
                // A custom numeric format with sections for positive, negative and zero values.
                // For example, 5 prints "+5" and -3 prints "-3".
                return "+0;-0;";
            }
        }

        protected long DeltaValue
        {
            get
            {
                return _deltaValue;
            }
            // There is no equality check, so every assignment redraws, even with the same value.
            // The same holds for DeltaProgressBarValue.
            set
            {
                var oldValue = _deltaValue;
                var newValue = _deltaValue = value;

                DoDeltaValueChanged(newValue, oldValue);
            }
        }

        protected float DeltaProgressBarValue
        {
            get
            {
                return _deltaProgressBarValue;
            }
            set
            {
                var oldValue = _deltaProgressBarValue;
                var newValue = _deltaProgressBarValue = value;

                DoDeltaProgressBarValueChanged(newValue, oldValue);
            }
        }

        // Fields

        [SerializeField]
        protected LevelStarsWidget _levelStarsWidget;

        [SerializeField]
        protected ProgressBar _positiveProgressBar;
        [SerializeField]
        protected ProgressBar _negativeProgressBar;

        // Private

        private long _deltaValue;
        private float _deltaProgressBarValue;

        // Protected

        protected Func<long, string> _deltaValueFormatterFunc;


        //	MonoBehaviour

        protected override void Awake()
        {
            // The formatter must exist before the DoDeltaValueChanged call below, which formats
            // the label.
            if (_deltaValueFormatterFunc == null)
                _deltaValueFormatterFunc = (deltaValue) => 
                    ( deltaValue.ToString(DeltaValueFormat) );

            // Draws the starting zero deltas before base.Awake, so both extra bars start hidden.
            DoDeltaValueChanged(DeltaValue, DeltaValue);
            DoDeltaProgressBarValueChanged(DeltaProgressBarValue, DeltaProgressBarValue);

            base.Awake();
        }

        protected override void OnDestroy()
        {
            // base.OnDestroy kills the tweeners before the formatter is dropped.
            base.OnDestroy();

            _deltaValueFormatterFunc = null;
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();

            // Copies the combined state of both tweeners into the animator every frame.
            AnimatorStateSaver.SetBool("IsPlaying", IsPlaying);
        }

        //	Publilc

        public void SetDeltaValue(long deltaValue)
        {
            if (!IsPlaying)
            {
                DeltaValue = deltaValue;
            }
            else
            {
                // ObserveEveryValueChanged polls IsPlaying each frame, and TakeWhile ends the
                // stream at the first false. The completion handler then applies the value. AddTo
                // disposes the subscription when the GameObject is destroyed. Each call made while
                // playing adds its own subscription.
                this.ObserveEveryValueChanged((widget) => widget.IsPlaying)
                    .ObserveOnMainThread()
                    .TakeWhile((isPlaying)=>(isPlaying))
                    .Subscribe((isPlaying) => { }, () =>
                {
                    DeltaValue = deltaValue;

                }).AddTo(gameObject);
            }
        }
        public void SetDeltaProgressBarValue(float deltaProgressBarValue)
        {
            if(!IsPlaying)
            {
                DeltaProgressBarValue = deltaProgressBarValue;
            }
            else
            {
                this.ObserveEveryValueChanged((widget) => widget.IsPlaying)
                    .ObserveOnMainThread()
                    .TakeWhile((isPlaying) => (isPlaying))
                    .Subscribe((isPlaying) => { }, () =>
                    {
                        DeltaProgressBarValue = deltaProgressBarValue;

                    }).AddTo(gameObject);
            }
        }

        public void SetDeltaValueFormatterFunc(Func<long, string> deltaValueFormatterFunc)
        {
            _deltaValueFormatterFunc = deltaValueFormatterFunc;

            ForceUpdateDeltaValueLabel();
        }

        public void SetIsWaitUpgrade(bool isWaitUpgrade)
        {
            _levelStarsWidget.SetIsWaitUpgrade(isWaitUpgrade);
        }

        public void SetCurrentLevel(int level)
        {
            _levelStarsWidget.SetCurrentLevel(level);
        }

        public void SetMaxLevel(int level)
        {
            _levelStarsWidget.SetMaxLevel(level);
        }

        //	Protected

        protected virtual void DoDeltaValueChanged(long newValue, long oldValue)
        {
            UpdateDeltaValueLabel(DeltaValue);
        }

        public virtual void ForceUpdateDeltaValueLabel()
        {
            UpdateDeltaValueLabel(DeltaValue);
        }

        protected virtual void UpdateDeltaValueLabel(long deltaValue)
        {
            _deltaValueLabel.text = _deltaValueFormatterFunc(deltaValue);
            // Zero counts as positive for the color.
            _deltaValueLabel.color = ((deltaValue < 0) ? _negativeDeltaColor : _positiveDeltaColor);
        }

        protected virtual void DoDeltaProgressBarValueChanged(float newValue, float oldValue)
        {
            UpdateProgressBarValues(CurrentProgressBarValue);
        }

        protected override void UpdateCurrentValueLabel(long currentValue, long requiredValue)
        {
            base.UpdateCurrentValueLabel(currentValue, requiredValue);
            // The base call still decides which label is active. The text is then replaced with
            // just the current value, without the required amount.
            _currentValueLabel.text = string.Format("{0}", currentValue);
        }

        protected override void DoChangeCurrentProgressValueComplete()
        {
            // After a progress tween finishes, its target becomes the baseline that
            // UpdateProgressBarValues adds DeltaProgressBarValue to.
            OldProgressBarValue = NewProgressBarValue;

            base.DoChangeCurrentProgressValueComplete();
        }
        protected override void DoChangeCurrentValueComplete()
        {
            // Likewise for the counter: the finished target becomes the old value.
            OldValue = NewValue;

            base.DoChangeCurrentValueComplete();
        }

        protected override void UpdateCurrentProgressBarValue(float currentProgressBarValue)
        {
            UpdateProgressBarValues(currentProgressBarValue);
        }

        private void UpdateProgressBarValues(float currentValue)
        {
            // With a positive delta, the preview bar sits ahead of the main bar at
            // OldProgressBarValue + DeltaProgressBarValue. Example: old 0.3, delta 0.2 and
            // DeltaValue 5 put the positive bar at 0.5, the negative bar at 0, and the main bar at
            // the current value.
            if(DeltaProgressBarValue > 0)
            {
                _positiveProgressBar.gameObject.SetActive(true);
                _negativeProgressBar.gameObject.SetActive(true);

                _positiveProgressBar.Value = ((DeltaValue <= 0) ? 0 : (OldProgressBarValue + DeltaProgressBarValue));
                _negativeProgressBar.Value = ((DeltaValue >= 0) ? 0 : (OldProgressBarValue + DeltaProgressBarValue));

                _progressBar.Value =  currentValue;
            }
            else if(DeltaProgressBarValue < 0)
            {
                // With a negative delta, the main bar drops to the previewed value. The current
                // value shows behind it in the bar chosen by the sign of DeltaValue, and a
                // DeltaValue of 0 fills both. Example: old 0.6 and delta -0.2 put the main bar at
                // 0.4.
                _positiveProgressBar.gameObject.SetActive(true);
                _negativeProgressBar.gameObject.SetActive(true);

                _positiveProgressBar.Value = ((DeltaValue >= 0) ? currentValue : 0);
                _negativeProgressBar.Value = ((DeltaValue <= 0) ? currentValue : 0);

                _progressBar.Value = (OldProgressBarValue + DeltaProgressBarValue);
            }
            else
            {
                // With no delta, the extra bars are hidden and reset, and only the main bar shows
                // the current value.
                _positiveProgressBar.gameObject.SetActive(false);
                _negativeProgressBar.gameObject.SetActive(false);

                _positiveProgressBar.Value = 0;
                _negativeProgressBar.Value = 0;

                _progressBar.Value = currentValue;
            }
        }
    }
}
