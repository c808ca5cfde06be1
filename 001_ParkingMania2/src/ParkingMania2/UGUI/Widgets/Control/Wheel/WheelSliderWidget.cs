/*
 * Steering through a slider whose 0..1 value maps to the wheel value via MapToSqr. The slider's
 * change event is hooked only while enabled, and every slider write, by touch, tilt or reset,
 * reaches WheelValue through it. While no pointer is held and tilt is on, LateUpdate eases the
 * slider toward the tilt position.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets.Control.Wheel
{
	public class WheelSliderWidget : AbstractWheelControlWidget, IPointerDownHandler, IPointerUpHandler
	{
		#region Fields
		
		[SerializeField]
		protected Slider _slider;

		private List<PointerEventData> _pointerEventDatas;
		
		#endregion
		
		#region Properties
		
		protected bool IsPressed { get { return this._pointerEventDatas.Any(); } }
		
		#endregion

		#region Lifetime methods

		protected override void Awake()
		{
			this._pointerEventDatas = new List<PointerEventData>(5);
			base.Awake();
		}

		protected override void OnEnable()
		{
			// Added before base.OnEnable so the reset there, which moves the slider to 0.5,
			// arrives as WheelValue 0.
			this._slider.onValueChanged.AddListener(this.OnSliderValueChanged);
			base.OnEnable();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			this._slider.onValueChanged.RemoveListener(this.OnSliderValueChanged);
		}

		protected override void LateUpdate()
		{
			if(!this.IsPressed && this.AccelerometerEnabled)
			{
				var value = this.MapAccelerometerValueToWheelValue(Input.acceleration.x);
				// (value + 1) * 0.5 turns -1..1 back into slider space, e.g. -0.4 becomes 0.3.
				this._slider.value = Mathf.Lerp(this._slider.value, (value+1f)*0.5f, 6f * Time.deltaTime);
				this.WheelValue = value;
			}
		}
		#endregion
		
		#region Protected methods
		
		protected override void ResetValue()
		{
			this._slider.value = 0.5f;
		}

		private float MapSliderValueToWheelValue(float sliderValue)
		{
			var value = sliderValue * 2f - 1f; // map slider value [0..1] to wheel value [-1..1]
			var mapped = this.MapToSqr(value);
			return mapped;
		}

		protected virtual void OnSliderValueChanged(float value)
		{
			this.WheelValue = this.MapSliderValueToWheelValue(value);
		}
		#endregion

		#region IPointerDownHandler, IPointerUpHandler implementation

		public void OnPointerDown(PointerEventData eventData)
		{
			this._pointerEventDatas.Add(eventData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			this._pointerEventDatas.RemoveAll(e => e.pointerId == eventData.pointerId);
			// Re-centres the slider on every release, even while another finger is still held.
			this.ResetValue();
		}

		#endregion
	}
}
