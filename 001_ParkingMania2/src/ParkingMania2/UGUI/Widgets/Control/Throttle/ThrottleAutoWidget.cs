/*
 * Throttle driven by one slider whose resting position of 0.33 means idle. Each slider change is
 * mapped through a dead zone and a curve into ThrottleValue, and releasing the pointer puts the
 * slider back at idle. The listener is added before base.OnEnable, so the base reset, which runs
 * this class's ResetValues, goes through the slider.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets.Control.Throttle
{
    public class ThrottleAutoWidget : AbstractThrottleControlWidget, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private Slider _slider;

        private const float PedalIdlePercent = 0.33f;
        private const float IdleDeadZone = 0.05f; // 5%
        protected bool _isPointerDown;

        protected override void OnEnable()
        {
            _slider.enabled = true;
            _slider.onValueChanged.AddListener(OnSliderValueChanged);
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _slider.onValueChanged.RemoveListener(OnSliderValueChanged);
            _slider.enabled = false;
        }        

        /// <summary>
        /// Sets the slider rather than ThrottleValue. The throttle reaches zero through the
        /// onValueChanged listener.
        /// </summary>
        protected override void ResetValues()
        {
            _slider.value = PedalIdlePercent;
            HandbrakeValue = false;
        }

        private float MapSliderValueToThrottleValue(float sliderValue)
        {
            // The dead zone covers 0.28 to 0.38, and every slider value in it maps to zero
            // throttle.
            if (sliderValue >= PedalIdlePercent - IdleDeadZone && sliderValue <= PedalIdlePercent + IdleDeadZone)
                return 0;

            bool isAccelerateDirection = sliderValue > PedalIdlePercent;
            var max = isAccelerateDirection ? PedalIdlePercent + IdleDeadZone : PedalIdlePercent - IdleDeadZone;
            var min = isAccelerateDirection ? 1.0f : 0;

            // Normalises the distance from the dead-zone edge, then curves it. At slider 0.69, val
            // = (0.69 - 0.38) / 0.62 = 0.5, so the curve gives 0.7 * 0.25 + 0.15 = 0.325. At
            // slider 0, val = (0 - 0.28) / (0 - 0.28) = 1, which gives -1.
            var val = (sliderValue - max) / (min - max);
            var curveValue = 0.7f * val * val + 0.3f * val;

            curveValue = Mathf.Clamp01(curveValue);

            if (!isAccelerateDirection)
                curveValue = -curveValue;

            return curveValue;
        }

        private void OnSliderValueChanged(float value)
        {
            ThrottleValue = MapSliderValueToThrottleValue(value);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _isPointerDown = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _isPointerDown = false;
            ResetValues();
        }
    }
}
