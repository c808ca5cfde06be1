/*
 * Gives every cargo under each listed visualizer the same number of lives when the state is
 * entered, then finishes.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class SetCargoLives : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault[] CargoVisualizers;

		[RequiredField]
		public FsmInt CargoLives;

		public override void Reset()
		{
			CargoLives = new FsmInt { UseVariable = false, Value = 1 };
			CargoVisualizers = new FsmOwnerDefault[1];
		}

		public override void OnEnter()
		{
			foreach (var visualizer in CargoVisualizers)
			{
				GameObject targetVisualizer = Fsm.GetOwnerDefaultTarget(visualizer);
				// Passing true includes inactive cargo objects, so cargo that is hidden right now
				// also gets the new value.
				Cargo[] cargo = targetVisualizer.transform.GetComponentsInChildren<Cargo>(true);

				foreach (var c in cargo)
				{
					c.Lives = CargoLives.Value;
				}
			}

			Finish();
		}
	}
}
