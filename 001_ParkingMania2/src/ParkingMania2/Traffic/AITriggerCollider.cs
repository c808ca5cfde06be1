/*
 * Tracks which other vehicles' non-trigger colliders are inside this trigger and ahead of the
 * controlled vehicle, and remembers one traffic light whose collider, having no rigidbody, enters
 * it. Vehicles are counted by rigidbody. A body stays counted while any of its colliders remains
 * inside. ControlledVehicle must be set before trigger events arrive, and setting it clears all
 * tracked state.
 */
using System.Collections.Generic;
using ParkingMania2.Vehicles;
using UnityEngine;

using Debug = UnityEngine.Debug;

namespace ParkingMania2.Traffic
{
	public class AITriggerCollider : MonoBehaviour
	{
		#region Fields

		/// <summary>
		/// _colliders holds every counted collider and _vehiclesInFrontOfMe holds their distinct
		/// rigidbodies, so a vehicle with several colliders is counted once.
		/// </summary>
		readonly HashSet<Rigidbody>	_vehiclesInFrontOfMe	= new HashSet<Rigidbody>();
		readonly HashSet<Collider>	_colliders				= new HashSet<Collider>();

		private IVehicle			_controlledVehicle;

		#endregion

		#region Properties

		public TrafficLight	TrafficLight	{ get; protected set; }

		public IVehicle ControlledVehicle {
			get {
				return _controlledVehicle;
			}
			set {
				_controlledVehicle	= value;
				Reset();
			}
		}

		public int NearVehicleCount
		{
			get
			{
				return _vehiclesInFrontOfMe.Count;
			}
		}

		#endregion

		#region methods

		public bool NearVehicle()
		{
			return _vehiclesInFrontOfMe.Count > 0;
		}

		public bool NearCrossroad()
		{
			return TrafficLight != null;
		}

		public void Reset()
		{
			_vehiclesInFrontOfMe.Clear();
			_colliders.Clear();
			TrafficLight	= null;
		}

		public void Remove(Rigidbody vehicle)
		{
			_vehiclesInFrontOfMe.Remove(vehicle);

			// Colliders that have been destroyed are also purged here, since Unity's null check
			// treats them as null.
			_colliders.RemoveWhere(coll => coll == null || coll.attachedRigidbody == vehicle);
		}
		#endregion

		#region MonoBehaviour functions

		void OnTriggerEnter(Collider other)
		{
			var rigidbody	= other.attachedRigidbody;
			if(rigidbody != null)
			{
				if(other.isTrigger)
					return;

				var direction		= transform.forward;
				var rideVector		= rigidbody.position - _controlledVehicle.VehiclePhysics.Rigidbody.transform.position;
				var angle			= Vector3.Angle(direction, rideVector);

				// A collider counts only if the other body lies within 120° of this trigger's
				// forward, measured from the controlled vehicle's position. HashSet.Add returns
				// false for a collider already held, so a repeated enter adds nothing.
				if(angle < 120 && _colliders.Add(other))
				{
					_vehiclesInFrontOfMe.Add(rigidbody);
				}
			}
			else if(TrafficLight == null)
			{
				var trafficLight	= other.GetComponentInParent<TrafficLight>();
				if(trafficLight != null)
				{
					TrafficLight = trafficLight;
				}
			}
		}
		void OnTriggerExit(Collider other)
		{
			var rigidbody	= other.attachedRigidbody;
			if(rigidbody != null)
			{
				if(other.isTrigger)
					return;

				// Destroyed colliders and colliders without a rigidbody are purged first, so the
				// search below sees only live entries.
				_colliders.RemoveWhere(c => c == null || c.attachedRigidbody == null);

				if(_colliders.Remove(other))
				{
					var removeFromList	= true;
					// The rigidbody is removed only when none of its other colliders is still
					// inside the trigger.
					foreach(var collider in _colliders)
					{
						if(collider != null && collider.attachedRigidbody != null && collider.attachedRigidbody == rigidbody)
						{
							removeFromList	= false;
							break;
						}
					}

					if(removeFromList)
						_vehiclesInFrontOfMe.Remove(rigidbody);
				}
			}
			else if(TrafficLight != null)
			{
				// Only an exit by a collider belonging to the remembered light clears it. Exits by
				// other lights leave it set.
				var trafficLight	= other.GetComponentInParent<TrafficLight>();;
				if(trafficLight == TrafficLight)
				{
					TrafficLight		= null;
				}
			}
		}
		#endregion
	}
}
