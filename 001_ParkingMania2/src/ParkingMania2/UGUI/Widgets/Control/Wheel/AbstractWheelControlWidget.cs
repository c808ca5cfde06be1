/*
 * Base for steering controls that keeps a wheel value in -1..1 and raises WheelValueChanged only
 * when the value really changes. Enabling or disabling resets the value and toggles Interactable
 * and BlocksRaycasts. Subclasses feed it from touch or tilt through the mapping helpers.
 */
using System;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets.Control.Wheel
{
	public abstract class AbstractWheelControlWidget : AbstractControlWidget
	{
		#region Fields

		protected float _wheelValue;

		#endregion

		#region Events

		public event Action<float> WheelValueChanged;

		#endregion

		#region Properties

		public float WheelValue
		{
			get
			{
				return this._wheelValue;
			}
			protected set
			{
				// Clamping before the compare means inputs 1.3 and then 1.7 both store 1 and raise
				// the event once.
				value = Mathf.Clamp(value, -1f, 1f);
				if (Math.Abs(this._wheelValue - value) > float.Epsilon)
				{
					this._wheelValue = value;
					this.DoWheelValueChanged(this._wheelValue);
				}
			}
		}

		public bool AccelerometerEnabled { get; set; }
		public float AccelerometerSensitivity { get; set; }

		#endregion

		#region Lifetime methods

		protected override void OnEnable()
		{
			base.OnEnable();
			this.ResetValue();
			this.Interactable = true;
			this.BlocksRaycasts = true;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			this.ResetValue();
			this.Interactable = false;
			this.BlocksRaycasts = false;
		}

		protected virtual void Update()
		{
		}

		protected virtual void LateUpdate()
		{
		}
		#endregion

		#region Protected methods

		protected float MapToSqr(float linear, float a = 0.85f)
		{
			// Blends a square and a linear curve and keeps the sign: with a 0.85, input 0.5 gives
			// 0.2125 + 0.075 = 0.2875, while 0 and ±1 stay unchanged; a 0 gives a plain linear
			// map.
			var mapped = a * linear * linear + (1f - a) * Math.Abs(linear);
			if(linear < 0f)
			{
				mapped = -mapped;
			}
			return mapped;
		}

		protected float MapAccelerometerValueToWheelValue(float accelerometerValue)
		{
			// Tilt is scaled by the sensitivity and 1.5, then clamped; e.g. tilt 0.4 at
			// sensitivity 1 gives 0.6 before MapToSqr.
			var accelerometerSensitivity = Mathf.Clamp(accelerometerValue * this.AccelerometerSensitivity * 1.5f, -1f, 1f);
			return this.MapToSqr(accelerometerSensitivity);
		}

		protected virtual void ResetValue()
		{
			this.WheelValue = 0f;
		}

		protected virtual void DoWheelValueChanged(float value)
		{
			if(this.WheelValueChanged != null) { this.WheelValueChanged(value); }
		}

		#endregion
	}
}
