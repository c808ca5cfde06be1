/*
 * Throttle control that adds nothing to AbstractThrottleControlWidget.
 */
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets.Control.Throttle
{
	public class ThrottleManualWidget : AbstractThrottleControlWidget
	{
	}
}
