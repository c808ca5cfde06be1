/*
 * Collects every traffic waypoint whose position lies inside this object's box collider and
 * exposes the list through ContainsWaypoint while the component is enabled. The list is built once
 * in OnEnable and dropped in OnDisable. The collider itself stays switched off.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Engine;
using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.SpecialObjects
{
	[RequireComponent(typeof(BoxCollider))]
	public class WaypointTrafficSpawnDisableTrigger : MonoBehaviour
	{
		#region Fields

		BoxCollider _trigger;
		List<Waypoint> _containsWaypoint = null;
		#endregion

		#region Properties

		public List<Waypoint> ContainsWaypoint {
			get {
				return _containsWaypoint;
			}
		}

		#endregion

		#region MonoBehaviour functions

		void Awake()
		{
			_trigger = GetComponent<BoxCollider>();
			_trigger.enabled = false;
		}

		void OnDestroy()
		{
			_trigger = null;
		}

		void OnEnable()
		{
			var waypoints = GameEngine.Instance.LocationStaticRoot.TrafficWaypointsRoot.GetWaypoints();

			// A disabled collider reports empty bounds, so it is switched on only long enough to
			// read them.
			_trigger.enabled = true;
			var bounds = _trigger.bounds;
			_trigger.enabled = false;
			_containsWaypoint = waypoints.Where(waypoint => bounds.Contains(waypoint.Position)).ToList();
		}
		void OnDisable()
		{
			_containsWaypoint.Clear();
			_containsWaypoint = null;
		}
		#endregion
	}
}
