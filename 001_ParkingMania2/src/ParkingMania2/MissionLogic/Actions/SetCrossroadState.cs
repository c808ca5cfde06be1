/*
 * Controls the traffic lights of a crossroad from a mission state. With Autoswitch on, the
 * crossroad is reset to run its own switching. Otherwise automatic switching is turned off and
 * each path's lights are set by hand: one path gets PathState and all the others get
 * OtherPathesState.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Traffic;
using UnityEngine;
using ParkingMania2.Geometry;
using ParkingMania2.Navigation;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Economy;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class SetCrossroadState : FsmStateAction
	{
		[CheckForComponent(typeof(Crossroad))]
		[UIHint(UIHint.Variable)]
		public FsmOwnerDefault Crossroad;
		/// <summary>
		/// Looked up again each time the state is entered and cleared on Reset.
		/// </summary>
		private Crossroad _crossroad;

		[RequiredField]
		public FsmBool Autoswitch;
		public FsmInt PathNumber;
		public TrafficLight.TrafficLightState PathState;
		public TrafficLight.TrafficLightState OtherPathesState;

		public override void Reset()
		{
			Crossroad = new FsmOwnerDefault();
			_crossroad = null;
			Autoswitch = new FsmBool { UseVariable = false, Value = false };
			PathNumber = new FsmInt { UseVariable = false, Value = 0 };
			PathState = TrafficLight.TrafficLightState.Green;
			OtherPathesState = TrafficLight.TrafficLightState.Red;
		}

		public override void OnEnter()
		{
			_crossroad = Fsm.GetOwnerDefaultTarget(Crossroad).GetComponent<Crossroad>();
			if (Autoswitch.Value)
			{
				_crossroad.Reset();
			}
			else
			{
				_crossroad.AutoSwitching = false;
				// Example: three paths with PathNumber 1 and the default states give Red, Green,
				// Red. A PathNumber outside the range of paths sets every path to
				// OtherPathesState.
				for (int index = 0; index < _crossroad.Pathes.Length; ++index)
				{
					_crossroad.SetPathTrafficLightsState(index, 
						index == PathNumber.Value ? PathState : OtherPathesState
					);
				}
			}

			Finish();
		}
	}
}
