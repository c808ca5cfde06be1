/*
 * Drives the vehicle from this object's VehicleVisualizer at a fixed throttle of 0.3 and steers it
 * by its distance from Center, so that it holds near a circle of Radius.
 */
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.Tests
{
	public class TestTrafficAI : MonoBehaviour
	{
		#region Fields

		Vehicle	_controlledVehicle;
		public Transform Center;
		public float Radius;

		#endregion

		public void Update()
		{
			if (_controlledVehicle == null)
				_controlledVehicle	= GetComponent<VehicleVisualizer>().VehicleInstance;

			if (_controlledVehicle == null)
				return;
			
			// A kinematic or sleeping rigidbody would not respond to Accelerate or Steer, so both
			// states are cleared every frame.
			if(_controlledVehicle.VehiclePhysics.Rigidbody.isKinematic)
				_controlledVehicle.VehiclePhysics.Rigidbody.isKinematic		= false;
			if(_controlledVehicle.VehiclePhysics.Rigidbody.IsSleeping())
				_controlledVehicle.VehiclePhysics.Rigidbody.WakeUp();

			_controlledVehicle.VehiclePhysics.Accelerate(0.3f);

			var sqrDist = (Center.position - _controlledVehicle.transform.position).sqrMagnitude;
			// Steer is (Radius² − squared distance) / 10, clamped to ±1, so its sign flips at the
			// circle. Example: Radius 10 at distance 11 gives (100 − 121) / 10 = −2.1, clamped to
			// −1.
			var steer = Mathf.Clamp((Mathf.Pow(Radius, 2) - sqrDist) / 10, -1f, 1f);
			_controlledVehicle.VehiclePhysics.Steer(steer);
		}
	}
}
