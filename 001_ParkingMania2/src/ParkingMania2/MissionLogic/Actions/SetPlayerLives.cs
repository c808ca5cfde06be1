/*
 * Sets the health of the player's selected vehicle to PlayerLives when the state is entered, then
 * finishes; the default is 1.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Economy;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class SetPlayerLives : FsmStateAction
	{
		[RequiredField]
		public FsmFloat PlayerLives;

		public override void Reset()
		{
			PlayerLives = new FsmFloat { UseVariable = false, Value = 1 };
		}

		public override void OnEnter()
		{
			var playerVehicle = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
			playerVehicle.SetHealth(PlayerLives.Value);
			Finish();
		}
	}
}
