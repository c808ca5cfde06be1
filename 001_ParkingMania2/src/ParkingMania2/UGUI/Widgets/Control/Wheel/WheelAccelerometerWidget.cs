/*
 * Steering driven only by device tilt: each LateUpdate maps Input.acceleration.x to WheelValue
 * without checking AccelerometerEnabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ParkingMania2.UGUI.Widgets.Control.Wheel
{
	public class WheelAccelerometerWidget : AbstractWheelControlWidget
	{
		#region Lifetime methods

		protected override void LateUpdate()
		{
			this.WheelValue = this.MapAccelerometerValueToWheelValue(Input.acceleration.x);
		}
		#endregion
	}
}
