/*
 * Configures the shared Timer object when the state is entered, then finishes at once. It resets
 * the timer, turns its GameObject on or off, copies visibility and an optional starting time, and
 * passes the time-out event, an optional output variable and this action's Fsm.
 */
using HutongGames.PlayMaker;
using ParkingMania2.MissionLogic.Objects;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Conditions {
	[ActionCategory("PM2 Conditions")]
	public class SetTimer : FsmStateAction {
		[RequiredField]
		public FsmBool Enable;
		public FsmBool Visible;
		public FsmFloat TimeLeft;
		public FsmEvent TimeOutEvent;
		[UIHint(UIHint.Variable)]
		[HutongGames.PlayMaker.Tooltip("Float variable to store timer time left.")]
		public FsmFloat TimeLeftVariable;

		public override void Reset() {
			Enable = new FsmBool();
			Enable.UseVariable = false;
			Enable.Value = true;
			Visible = new FsmBool();
			Visible.UseVariable = false;
			Visible.Value = true;
			TimeLeft = new FsmFloat();
			TimeLeft.UseVariable = true;
			TimeOutEvent = new FsmEvent(string.Empty);
			TimeLeftVariable = new FsmFloat();
			TimeLeftVariable.UseVariable = true;
		}

		public override void OnEnter() {
			// Reset runs before any assignment, so the timer keeps whatever time Reset gives it
			// when TimeLeft is None.
			Timer.Instance.Reset();
			Timer.Instance.gameObject.SetActive(Enable.Value);
			Timer.Instance.Visible = Visible.Value;
			if (!TimeLeft.IsNone) {
				Timer.Instance.TimeLeft = TimeLeft.Value;
			}

			// An empty event becomes null, so Timer only has to check for null.
			Timer.Instance.TimeOutEvent = FsmEvent.IsNullOrEmpty(TimeOutEvent) ? null : TimeOutEvent;
			// The output float is passed only when it is bound to a real variable, not a constant
			// or None.
			Timer.Instance.TimeLeftVariable = TimeLeftVariable.IsNone || !TimeLeftVariable.UsesVariable ? null : TimeLeftVariable;
			Timer.Instance.Fsm = Fsm;
			Finish();
		}
	}
}
