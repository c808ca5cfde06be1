/*
 * Holds a scene's links to its map loader, navigation, traffic and waypoint roots, and drives
 * their lifetime. Awake announces itself through the static Loaded event, finds the Location named
 * by LocationName, and starts a coroutine that initializes the loader, then navigation, then
 * traffic. OnDestroy tears them down in the reverse order and then raises Loaded with null.
 */
using System;
using System.Collections;
using ParkingMania2.Engine;
using ParkingMania2.Navigation;
using ParkingMania2.Traffic;
using ParkingMania2.Waypoints;
using UnityEngine;

namespace ParkingMania2.City
{
	public class StaticsRoot : MonoBehaviour
	{
		public static event Action<StaticsRoot> Loaded;

		[SerializeField] private TrafficManager _trafficManager;
		[SerializeField] private DynamicMapLoader _dynamicMapLoader;
		[SerializeField] private NavigationSystem _navigationSystem;
		[SerializeField] private WaypointsRoot _trafficWaypointsRoot;
		[SerializeField] private WaypointsRoot _navigaionWaypointsRoot;
		public string LocationName = "BoxCity";

		public TrafficManager TrafficManager
		{
			get { return _trafficManager; }
		}

		public DynamicMapLoader DynamicMapLoader
		{
			get { return _dynamicMapLoader; }
		}

		public NavigationSystem NavigationSystem
		{
			get { return _navigationSystem; }
		}

		public WaypointsRoot TrafficWaypointsRoot
		{
			get { return _trafficWaypointsRoot; }
		}

		public WaypointsRoot NavigationWaypointsRoot
		{
			get { return _navigaionWaypointsRoot; }
		}

		private IEnumerator IEInitializeSystems(Location location)
		{
			// Each system starts on its own frame, in this order. The loader and navigation both
			// receive the navigation waypoints.
			DynamicMapLoader.Initialize(location, NavigationWaypointsRoot);
			yield return null;

			NavigationSystem.Initialize(location, NavigationWaypointsRoot);
			yield return null;
			
			TrafficManager.Initialize(location, TrafficWaypointsRoot);
			yield return null;
		}

		private void IEUninitializeSystems(Location location)
		{
			// Runs in the reverse of the start order, all in one call rather than spread over
			// frames.
			TrafficManager.Unitialize(location, TrafficWaypointsRoot);
			NavigationSystem.Unitialize(location, NavigationWaypointsRoot);
			DynamicMapLoader.Unitialize(location, NavigationWaypointsRoot);
		}

		private void Awake()
		{
			if (Loaded != null)
			{
				Loaded(this);
			}

			var location = GameEngine.GetLocationByName(LocationName);
			StartCoroutine(IEInitializeSystems(location));
		}

		private void OnDestroy()
		{
			var location = GameEngine.GetLocationByName(LocationName);
			IEUninitializeSystems(location);
			if (Loaded != null)
			{
				Loaded(null);
			}
		}
	}
}
