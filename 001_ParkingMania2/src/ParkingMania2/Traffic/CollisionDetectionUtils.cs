/*
 * Raycast helpers that report the nearest obstacle or non-green traffic light along a ray. Both
 * return 8 when nothing closer is found, so results never exceed 8.
 */
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.Traffic
{
	public class CollisionDetectionUtils
	{
		#region SharedFields

		/// <summary>
		/// Shared hit buffer for RaycastNonAlloc. Hits beyond the tenth are not stored, and the
		/// buffer is reused on every call.
		/// </summary>
		static RaycastHit[] _raycastHits = new RaycastHit[10];

		#endregion

		#region Methods

		public static float GetVehicleDistance(Ray ray, float length)
		{
			// Starts at the cap of 8, so hits farther than 8, or no hits at all, return 8.
			var detectedDistance	= 8f;

			int hitCount;
			if( ( hitCount = Physics.RaycastNonAlloc(ray, _raycastHits, length, Layers.LayerMaskGroundOrDefaultOrVehicleOrTrafficOrCharacterOrRagdoll) ) > 0)
			{
				for(var i = 0; i < hitCount; i++)
				{
					if(detectedDistance > _raycastHits[i].distance)
					{
						detectedDistance	= _raycastHits[i].distance;
					}
				}
			}

			return detectedDistance;
		}
		public static float GetTrafficLightDistance(Vehicle controlledVehicle, Vector3 start, Ray ray, float length)
		{
			var inDistance		= 8f;
			RaycastHit raycasthit;

			var currentPosition		= controlledVehicle.transform.position;

			for(var i = 0; i < TrafficLight.TrafficLights.Count; i++)
			{
				var trafficLight	= TrafficLight.TrafficLights[i];
				if(trafficLight.TrafficLightCollider == null)
					continue;
				// A green light never stops traffic.
				if(trafficLight.CurrentState == TrafficLight.TrafficLightState.Green)
					continue;
				// A squared distance above 200 skips lights more than about 14.1 units from the
				// vehicle before any raycast is made.
				if((trafficLight.TrafficLightCollider.transform.position - currentPosition).sqrMagnitude > 200f)
					continue;
				if(!trafficLight.TrafficLightCollider.Raycast(ray, out raycasthit, length))
					continue;
				if(raycasthit.distance > inDistance)
					continue;
				// A light lowers the result only when its own angle test accepts the vehicle's
				// heading. Otherwise a hit within range is ignored.
				if(trafficLight.WillCollideByAngle(controlledVehicle.transform.rotation.eulerAngles))
				{
					inDistance		= raycasthit.distance;
				}
			}

			return inDistance;
		}
		#endregion
	}
}
