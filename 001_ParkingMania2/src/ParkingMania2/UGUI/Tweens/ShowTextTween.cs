/*
 * Counts a TextMeshPro label up from a start value to an end value over one second with InCubic
 * easing. The tween reads its current value back from the label text. Setting either value
 * rebuilds or retargets the tween while the component is enabled.
 */
using System;
using DG.Tweening;
using ParkingMania2.Economy.Config;
using TMPro;
using UnityEngine;

namespace ParkingMania2.UGUI.Tweens
{
    [ExecuteInEditMode]
    public class ShowTextTween : AbstractDOTweener
    {
        [SerializeField] private TextMeshProUGUI _textLabel;

        [Range(0f, 1f)]
        [SerializeField] private long _startValue;
        [SerializeField] private long _endValue;

        public event Action ValueUpdated;


        public void SetStartValue(long startValue)
        {
            _startValue = startValue;

            if (enabled)
                GetOrCreateTweener();
        }

        public void SetEndValue(long endValue)
        {
            _endValue = endValue;
            
            if (enabled)
                GetOrCreateTweener();
        }

        protected override Tweener GetOrCreateTweener()
        {
            if (_tween == null)
            {
                // The label is written first so the getter, which parses the label, reads the
                // start value.
                UpdateTextLabel(_startValue);
                _tween = DOTween.To(() => ParseHelper.ParseLong(_textLabel.text), UpdateTextLabel, _endValue, 1)
                    .SetEase(Ease.InCubic)
                    .SetAutoKill(false)
                    .OnKill(() => _tween = null)
                    .Pause();
            }
            else
            {
                // An existing tween is retargeted in place instead of being rebuilt.
                _tween.ChangeStartValue(_startValue);
                _tween.ChangeEndValue(_endValue);
            }

            _tween.fullPosition = _tween.Duration(true) * Mathf.Clamp01(_normalizedTime);

            return _tween;
        }

        protected void UpdateTextLabel(long value)
        {
            _textLabel.text = value.ToString();
            // This fires on every write, including the initial write of the start value.
            ValueUpdated?.Invoke();
        }
    }
}
