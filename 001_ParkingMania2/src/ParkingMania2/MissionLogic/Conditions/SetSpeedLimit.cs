/*
 * Configures the shared SpeedLimit object from PlayMaker when its state is entered, then finishes
 * at once; the limit keeps running inside SpeedLimit. OnEnter clears the singleton and copies the
 * two visibility flags. It copies each limit only when its variable is set and each event only
 * when it is non-empty. It then hands over this action's Fsm and turns the SpeedLimit GameObject
 * on or off according to Enable.
 */
using HutongGames.PlayMaker;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.MissionLogic.Objects;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Conditions {
	[ActionCategory("PM2 Conditions")]
	public class SetSpeedLimit : FsmStateAction {
		[RequiredField]
		public FsmBool Enable;
		[RequiredField]
		public FsmBool IsVisible;
		[RequiredField]
		public FsmBool HideAfterEvent;

		public FsmFloat HigherLimit;
		public FsmFloat LowerLimit;

		public FsmEvent HigherEvent;
		public FsmEvent LowerEvent;
		public FsmEvent InsideEvent;
		public FsmEvent OutsideEvent;

		/// <summary>
		/// PlayMaker calls Reset for editor defaults: the flags are constants set to true, and the
		/// limits start as variable slots.
		/// </summary>
		public override void Reset() {
			Enable = new FsmBool();
			Enable.UseVariable = false;
			Enable.Value = true;

			IsVisible = new FsmBool();
			IsVisible.UseVariable = false;
			IsVisible.Value = true;

			HideAfterEvent = new FsmBool();
			HideAfterEvent.UseVariable = false;
			HideAfterEvent.Value = true;

			HigherLimit = new FsmFloat();
			HigherLimit.UseVariable = true;

			LowerLimit = new FsmFloat();
			LowerLimit.UseVariable = true;

			HigherEvent = new FsmEvent(string.Empty);
			LowerEvent = new FsmEvent(string.Empty);
			InsideEvent = new FsmEvent(string.Empty);
			OutsideEvent = new FsmEvent(string.Empty);
		}

		public override void OnEnter() {
			// Clearing first means any limit or event skipped below keeps the value Reset gives
			// it, not one left from an earlier configuration.
			SpeedLimit.Instance.Reset();
			SpeedLimit.Instance.HideAfterEvent = HideAfterEvent.Value;
			SpeedLimit.Instance.IsVisible = IsVisible.Value;
			if (!HigherLimit.IsNone) {
				SpeedLimit.Instance.HigherLimit = HigherLimit.Value;
			}

			if (!LowerLimit.IsNone) {
				SpeedLimit.Instance.LowerLimit = LowerLimit.Value;
			}

			if (!FsmEvent.IsNullOrEmpty(OutsideEvent)) {
				SpeedLimit.Instance.OutsideEvent = OutsideEvent;
			}

			if (!FsmEvent.IsNullOrEmpty(InsideEvent)) {
				SpeedLimit.Instance.InsideEvent = InsideEvent;
			}

			if (!FsmEvent.IsNullOrEmpty(HigherEvent)) {
				SpeedLimit.Instance.HigherEvent = HigherEvent;
			}

			if (!FsmEvent.IsNullOrEmpty(LowerEvent)) {
				SpeedLimit.Instance.LowerEvent = LowerEvent;
			}

			// SpeedLimit gets the Fsm that owns the events copied above.
			SpeedLimit.Instance.Fsm = Fsm;
			SpeedLimit.Instance.gameObject.SetActive(Enable.Value);
			// The action ends here; SpeedLimit is not touched again when the state exits.
			Finish();
		}
	}
}
