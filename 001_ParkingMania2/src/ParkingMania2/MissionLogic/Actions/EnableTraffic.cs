/*
 * Switches the traffic manager component on or off according to Enable when the state is entered,
 * then finishes immediately; the default is on.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Engine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class EnableTraffic : FsmStateAction
	{
		[RequiredField]
		public FsmBool Enable;
		
		public override void Reset()
		{
			Enable = new FsmBool { UseVariable = false, Value = true };
		}
		
		public override void OnEnter()
		{
			GameEngine.Instance.TrafficManager.enabled = Enable.Value;
			Finish();
		}
	}
}
