/*
 * Keeps a list of parking-place prefab references and, while the game is running, spawns or
 * destroys one of their instances from FixedUpdate. Each pass starts at a random entry and walks
 * the list in a circle. It acts on the first entry that its own freeze timers and the traffic
 * manager's outer-area check allow. A spawn attempt ends the pass before removal is looked at. Two
 * global intervals, counted in Time.frameCount, throttle the manager, and each nested record keeps
 * its own last-change frame.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Visualization;
using UnityEngine;

namespace ParkingMania2.Engine
{
	public class PrefabReferenceManager : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake; if several of these components awake, the last one wins.
		/// </summary>
		public static PrefabReferenceManager Instance;

		/// <summary>
		/// Both intervals are compared against Time.frameCount, not against the number of
		/// FixedUpdate calls, and FixedUpdate can run zero or several times per frame.
		/// </summary>
		private const int SpawnVehiclesInterval = 2700; //in frames
		private const int RemoveVehiclesInterval = 3600; //in frames

		/// <summary>
		/// Duplicates are allowed: AddPrefabReference never checks membership, and
		/// RemovePrefabReference drops every matching record.
		/// </summary>
		private List<ParkingPlacePrefabReferenceInfo> PrefabReferences = new List<ParkingPlacePrefabReferenceInfo>();
		private int _lastSpawnFrame;
		private int _lastRemoveFrame;

		public void AddPrefabReference(ParkingPlacePrefabReference prefabReference)
		{
			// New records start with LastChangeFrame 0, so their freeze windows count from frame
			// 0.
			PrefabReferences.Add(new ParkingPlacePrefabReferenceInfo {PrefabReference = prefabReference});
		}

		public bool RemovePrefabReference(ParkingPlacePrefabReference prefabReference)
		{
			// Returns false only when no record held this reference.
			return PrefabReferences.RemoveAll(i => i.PrefabReference == prefabReference) > 0;
		}

		private void Awake()
		{
			Instance = this;
		}

		private void FixedUpdate()
		{
			// The last-frame fields are not updated while out of game, so on return both intervals
			// have usually elapsed and a spawn can be tried at once.
			if (!GameInfo.IsInGame)
				return;

			var cf = Time.frameCount;

			// The comparison is strict, so with _lastSpawnFrame at 0 the first spawn attempt comes
			// at frame 2701.
			if (_lastSpawnFrame + SpawnVehiclesInterval < cf)
			{
				// With an empty list the loop body never runs, so r goes unused.
				var r = Random.Range(0, PrefabReferences.Count);
				for (var i = 0; i < PrefabReferences.Count; i++)
				{
					// Rotating from r gives each entry the same chance to be tried first; with 5
					// records and r = 3 the order is 3, 4, 0, 1, 2.
					var pp = PrefabReferences[(i + r) % PrefabReferences.Count];
					if (pp.CanSpawn())
					{
						pp.Spawn();
						// If no instance appeared, cf - 2699 makes the interval check pass again
						// from frame cf + 2, so the attempt is retried almost at once instead of
						// 2700 frames later.
						_lastSpawnFrame = !pp.PrefabReference.IsInstanceSpawned ? cf - SpawnVehiclesInterval + 1 : cf; //если машину нельзя заспавнить из-за блокировки другим спавном, то займем этот слот
						// Returning here also skips the removal check, so one call never both
						// spawns and removes.
						return;
					}
				}
			}

			// Reached only when no record was allowed to spawn this call.
			if (_lastRemoveFrame + RemoveVehiclesInterval < cf)
			{
				var r = Random.Range(0, PrefabReferences.Count);
				for (var i = 0; i < PrefabReferences.Count; i++)
				{
					var pp = PrefabReferences[(i + r) % PrefabReferences.Count];
					if (pp.CanRemove())
					{
						pp.Remove();
						_lastRemoveFrame = cf;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Per-reference state that holds the freeze timers deciding when that one place may change
		/// again.
		/// </summary>
		private class ParkingPlacePrefabReferenceInfo
		{
			private const int FreezeTimeAfterSpawn = 3600; //in frames
			private const int FreezeTimeAfterRemove = 2700; //in frames

			public ParkingPlacePrefabReference PrefabReference;
			/// <summary>
			/// The frame of the last successful spawn or of any removal.
			/// </summary>
			public int LastChangeFrame;

			public float DistanceTo(Vector3 position)
			{
				return Vector3.Distance(position, PrefabReference.transform.position);
			}

			public float DistanceFromPlayer()
			{
				return Vector3.Distance(WorldContainer.Instance.CurrentPlayerVehicle.CachedPosition, PrefabReference.transform.position);
			}

			public bool CanRemove()
			{
				// A spawned instance must be at least 3600 frames old, and its position must not
				// be inside the traffic manager's outer area.
				return PrefabReference.IsInstanceSpawned && LastChangeFrame + FreezeTimeAfterSpawn < Time.frameCount && !GameEngine.Instance.TrafficManager.CheckInsideOuterArea(PrefabReference.transform.position);
			}

			public bool CanSpawn()
			{
				// A place becomes eligible again 2700 frames after its last change, under the same
				// outer-area rule as removal.
				return LastChangeFrame + FreezeTimeAfterRemove < Time.frameCount && !PrefabReference.IsInstanceSpawned && !GameEngine.Instance.TrafficManager.CheckInsideOuterArea(PrefabReference.transform.position);
			}

			public void Spawn()
			{
				PrefabReference.SpawnPrefab();
				// The frame is stamped only when the spawn succeeded, so a failed spawn adds no
				// freeze and can be retried.
				if (PrefabReference.IsInstanceSpawned)
					LastChangeFrame = Time.frameCount;
			}

			public void Remove()
			{
				PrefabReference.DestroyPrefab();
				// Removal always stamps the frame, starting the 2700-frame wait before a respawn.
				LastChangeFrame = Time.frameCount;
			}
		}
	}
}
