/*
 * Brings the player vehicle to a given speed. On entering, throttle and steering are set to zero.
 * Then either the velocity is set at once along the vehicle's direction, or it is reduced each
 * frame until it is low enough.
 */
using HutongGames.PlayMaker;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Actions
{
	[ActionCategory("PM2 Actions")]
	public class SetVehicleSpeed : FsmStateAction
	{
		[RequiredField]
		public FsmBool Instant;
		public FsmFloat Speed;
		private Vehicle _player;

		public override void Reset()
		{
			Instant = new FsmBool { UseVariable = false, Value = false };
			Speed = new FsmFloat { UseVariable = false, Value = 0.0f };
		}

		public override void OnEnter()
		{
			_player = WorldContainer.Instance.CurrentPlayerVehicle;
			_player.Accelerate(0.0f);
			_player.Steer(0.0f);

			if (Instant.Value == true)
			{
				Rigidbody rb = _player.VehiclePhysics.Rigidbody;
				// Speed is multiplied by 3.6 before use, here and in the stopping check in
				// OnUpdate.
				rb.velocity = _player.VehiclePhysics.GetDirection() * Speed.Value * 3.6f;
				Finish();
			}
		}

		public override void OnUpdate()
		{
			if (_player == null ||
				Finished)
			{
				return;
			}

			Rigidbody rb = _player.VehiclePhysics.Rigidbody;
			// Velocity drops by 5% per frame, so 40 becomes 38, then 36.1. With Speed 10 the limit
			// is 36, and 0.01 is added to its square as a tolerance. A vehicle already at or below
			// the limit finishes on the first update.
			rb.velocity *= 0.95f;
			if (rb.velocity.sqrMagnitude <= (Speed.Value * 3.6f) * (Speed.Value * 3.6f) + 0.01f)
			{
				Finish();
			}
		}

		public override void OnExit()
		{
		}
	}
}
