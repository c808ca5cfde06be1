/*
 * Copies the selected vehicle's health into a float variable on entering. While everyFrame is set,
 * it keeps copying the value every frame.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Economy;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class SavePlayerLivesToVariable : FsmStateAction
	{
		[Tooltip("Int variable to store player lives.")]
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmFloat PlayerLivesVariable;
		
		[Tooltip("Check every frame")]
		public bool everyFrame; //Check every frame?
		
		public override void Reset()
		{
			PlayerLivesVariable = new FsmFloat{ UseVariable = true };
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			Action();
			
			// With everyFrame set the action never finishes by itself, so OnUpdate keeps the
			// variable current until the state is left.
			if (!everyFrame)
				Finish();
		}

		public override void OnUpdate()
		{
			Action();
		}

		private void Action()
		{
			PlayerLivesVariable.Value = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Health;
		}
	}
}
