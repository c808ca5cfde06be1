//( ParkingMania )


using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Treats the progress value as a rank plus a fraction. The integer part becomes the rank
    /// number in a localized label, and the fractional part fills the bar. Each progress tween step
    /// goes through the inherited change handler, which fills the bar through the overridden
    /// UpdateCurrentProgressBarValue. It then passes the truncated value to CurrentRankValue, which
    /// updates the label only when the integer changes.
    /// </summary>
    public class RankProgressBarWidget : QuantityProgressBarWidget
    {
        //	Properties

        protected long CurrentRankValue
        {
            get
            {
                return _currentRankValue;
            }
            set
            {
                if (_currentRankValue != value)
                {
                    var oldValue = _currentRankValue;
                    var newValue = _currentRankValue = value;

                    DoRankValueChanged(newValue, oldValue);
                }
            }
        }

        // Fields

        [SerializeField]
        protected ParkingMania2.LocalizationSystem.Components.LocalizedText _rankLabel;

        // Private

        private long _currentRankValue;

        //	Protected

        protected override void DoCurrentProgressBarValueChanged(float newValue, float oldValue)
        {
            base.DoCurrentProgressBarValueChanged(newValue, oldValue);

            // Example: 3.4 fills the bar to 0.4 and sets rank 3. The cast truncates toward zero.
            SetRankValue((int)(newValue));
        }

        protected virtual long GetRankCurrentValue()
        {
            return CurrentRankValue;
        }
        protected void SetRankValue(long value)
        {
            CurrentRankValue = value;
        }
        protected virtual void DoRankValueChanged(long newValue, long oldValue)
        {
            UpdateRankLabel(newValue);
        }
        protected virtual void UpdateRankLabel(long currentValue)
        {
            // The number fills the #NUM1# parameter before Localize rebuilds the text.
            _rankLabel.AddParameter("#NUM1#", Mathf.Floor(currentValue));
            _rankLabel.Localize();
        }

        protected override void UpdateCurrentProgressBarValue(float currentProgressBarValue)
        {
            _progressBar.Value = currentProgressBarValue - Mathf.Floor(currentProgressBarValue);
        }
    }
}
