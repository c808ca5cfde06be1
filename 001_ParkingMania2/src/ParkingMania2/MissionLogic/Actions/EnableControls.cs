/*
 * Sets the HUD steering wheel and accelerator controls from two flags when the state is entered,
 * then finishes. Each flag drives both halves of a control: the control is first enabled or
 * disabled, then shown or hidden with the same value, so a disabled control is also hidden.
 */
using HutongGames.PlayMaker;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Widgets.Control;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class EnableControls : FsmStateAction
	{
		[RequiredField]
		public FsmBool EnableSteering;

		[RequiredField]
		public FsmBool EnableAcceleration;

		public override void Reset()
		{
			// Both flags default to plain true values, so an action that is not configured turns
			// both controls on.
			EnableSteering = new FsmBool { UseVariable = false, Value = true };
			EnableAcceleration = new FsmBool { UseVariable = false, Value = true };
		}

		public override void OnEnter()
		{
			if (EnableAcceleration.Value)
			{
				UGUIRoot.Instance.HUDGameWindow.Control.EnableControlPart(HUDControlWidget.ControlState.Accel);
			}
			else
			{
				UGUIRoot.Instance.HUDGameWindow.Control.DisableControlPart(HUDControlWidget.ControlState.Accel);
			}

			if (EnableSteering.Value)
			{
				UGUIRoot.Instance.HUDGameWindow.Control.EnableControlPart(HUDControlWidget.ControlState.Wheel);
			}
			else
			{
				UGUIRoot.Instance.HUDGameWindow.Control.DisableControlPart(HUDControlWidget.ControlState.Wheel);
			}

			UGUIRoot.Instance.HUDGameWindow.Control.SetVisibleControlPart(HUDControlWidget.ControlState.Accel, EnableAcceleration.Value);
			UGUIRoot.Instance.HUDGameWindow.Control.SetVisibleControlPart(HUDControlWidget.ControlState.Wheel, EnableSteering.Value);

			Finish();
		}
	}
}
