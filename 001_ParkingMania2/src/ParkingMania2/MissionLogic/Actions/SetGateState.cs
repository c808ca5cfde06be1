/*
 * Configures an AutomaticGate found on the target object or its children when the state is
 * entered. Automatic mode is always set, and the open state is set too when a value for it is
 * supplied. A missing gate is logged, and the action still finishes.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Traffic;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class SetGateState : FsmStateAction
	{
		[HutongGames.PlayMaker.Tooltip("VehicleVisualizator to set as player vehicle")]
		public FsmOwnerDefault Gate;

		public FsmBool Automatic;
		public FsmBool Open;

		public override void Reset()
		{
			Gate = new FsmOwnerDefault();
			Open = new FsmBool { UseVariable = true };
			Automatic = new FsmBool { UseVariable = false, Value = true };
		}

		public override void OnEnter()
		{
			GameObject targetGo = Fsm.GetOwnerDefaultTarget(Gate);
			AutomaticGate gate = targetGo.GetComponentInChildren<AutomaticGate>();

			if (gate == null)
			{
				LogError("AutomaticGate is null");
			}
			else
			{
				gate.Automatic = Automatic.Value;
				// Skipped only when Open is in variable mode with no variable selected; Reset
				// leaves Open in variable mode. A literal value is always applied.
				if (!Open.IsNone || !Open.UseVariable)
				{
					gate.Open = Open.Value;
				}
			}

			Finish();
		}
	}
}
