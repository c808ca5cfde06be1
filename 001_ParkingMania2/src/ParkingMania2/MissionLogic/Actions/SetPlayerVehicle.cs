/*
 * Links a vehicle visualizer with the player vehicle in one of two directions, then places that
 * vehicle on the ground. With UseVehicleVisualizer on, the visualizer's vehicle becomes the player
 * vehicle and the game-view camera target. With it off, the visualizer is given the current player
 * vehicle instead.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	[HutongGames.PlayMaker.Tooltip("Sets player vehicle")]
	public class SetPlayerVehicle : FsmStateAction
	{
		[CheckForComponent(typeof(VehicleVisualizer))]
		[UIHint(UIHint.Variable)]
		[HutongGames.PlayMaker.Tooltip("VehicleVisualizator to set as player vehicle")]
		public FsmOwnerDefault VehicleVisualizer;

		[RequiredField]
		public FsmBool UseVehicleVisualizer;

		public override void Reset()
		{
			VehicleVisualizer = new FsmOwnerDefault();
			UseVehicleVisualizer = new FsmBool(false);
		}

		public override void OnEnter()
		{
			var targetGo = Fsm.GetOwnerDefaultTarget(VehicleVisualizer);
			var visualizer = targetGo.GetComponent<VehicleVisualizer>();

			if (UseVehicleVisualizer.Value)
			{
			    WorldContainer.Instance.SetPlayerVehicle(visualizer.VehicleInstance);
                CameraMovement.Instance.SetTargetVehicleObjectGameView(visualizer.VehicleInstance);
			}
			else
			{
                visualizer.VehicleInstance = WorldContainer.Instance.CurrentPlayerVehicle;
			}

			// This runs in both branches, so whichever vehicle the visualizer now holds is placed
			// on the ground.
			visualizer.VehicleInstance.VehiclePhysics.PlaceOnGround();

			Finish();
		}
	}
}
