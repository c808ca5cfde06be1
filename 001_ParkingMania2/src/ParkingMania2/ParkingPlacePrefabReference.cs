/*
 * Spawns a parked vehicle at this spot during play, picking it from the children of the Reference
 * object, and registers the spot with PrefabReferenceManager while the component is enabled. The
 * child is chosen by a System.Random seeded from a hash of the spot's position, a per-process
 * offset and a per-position spawn counter. The same spot therefore keeps the same vehicle until
 * SpawnPrefab increments its counter and clears the cached choice.
 */
using System.Collections.Generic;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.Geometry;
using ParkingMania2.Geometry.Primitives;
using UnityEngine;
using System;


namespace ParkingMania2
{
	// A spawn point for a randomly chosen parked vehicle
	public class ParkingPlacePrefabReference : DynamicPrefabReference
	{
		private static readonly System.Random _staticRandom = new System.Random();


		private System.Random _random;
		/// <summary>
		/// The counter is keyed by position hash and is static, so every instance shares it, and
		/// spots whose hashes collide share one counter.
		/// </summary>
		private static readonly Dictionary<int, int> _cachedSpawnCount = new Dictionary<int, int>(20);
		/// <summary>
		/// Picked once per process, so the choices differ between runs but stay the same within a
		/// run.
		/// </summary>
		private static int RandomOffset = _staticRandom.Next(21, 500);

		public float SpawnChance = 0;


		private GameObject _referenceObject;

		private const float ChangeVehicleChance = 1f;


		public override Vector3 ReferencePosition  // Used for determination whether the point should be spawned at current position
		{
			get { return transform.position + Vector3.up * 0; }
		}

		public override GameObject ReferenceObject
		{
			get
			{
				if (_referenceObject == null)
				{
					int hash = GetHash(transform.position);
					// The seed is offset + hash + counter; for example, an offset of 100, a hash
					// of 5000 and a counter of 2 give a seed of 5102.
					_random = new System.Random(RandomOffset + hash
					                            + (!_cachedSpawnCount.ContainsKey(hash)
						                            ? 0
						                            : _cachedSpawnCount[hash]));

					var referenceTransform = Reference.transform;
					// The upper bound of Next is exclusive, so any child can be chosen; Reference
					// must have at least one child for GetChild to succeed.
					int parkingCarIndex = _random.Next(0, referenceTransform.childCount);
					_referenceObject = referenceTransform.GetChild(parkingCarIndex).gameObject;
				}

				return _referenceObject;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			PrefabReferenceManager.Instance.AddPrefabReference(this);
		}

		private void OnDisable()
		{
			PrefabReferenceManager.Instance.RemovePrefabReference(this);
		}

		public override void SpawnPrefab()
		{
			if (!Application.isPlaying)
			{
				base.SpawnPrefab();
				return;
			}

			if (Instance == null && Reference != null)
			{
				// ChangeVehicleChance is 1 and UnityEngine.Random.value never exceeds 1, so this
				// branch runs on every spawn attempt during play.
				if (UnityEngine.Random.value <= ChangeVehicleChance)
				{
					var hash = GetHash(transform.position);
					if (_cachedSpawnCount.ContainsKey(hash))
						_cachedSpawnCount[hash]++;
					else
						_cachedSpawnCount[hash] = 1;
					
					_referenceObject = null;
				}

				// The real spawn probability is SpawnChance × 0.8; for example, a SpawnChance of
				// 0.5 spawns about 40% of the time.
				if (SpawnChance * 0.8f >= UnityEngine.Random.value)
				{
					base.SpawnPrefab();
				}
			}
		}

		public override void DestroyPrefab()
		{
			base.DestroyPrefab();
			// Clearing the choice makes the next read of ReferenceObject reseed using the current
			// counter.
			_referenceObject = null;
		}

		public override bool IsReferenceDynamic
		{
			get { return true; }
		}

		public override float CalculateActivateRadius()
		{
			return 3f;
		}

		private int GetHash(Vector3 position)
		{
			// Each coordinate is multiplied by 10 and truncated toward zero, so positions within
			// the same 0.1-unit cell hash alike, and −0.09 and 0.09 both map to 0; the int
			// products wrap on overflow.
			int hashX = ((int) (position.x * 10)) * 73856093;
			int hashY = ((int) (position.y * 10)) * 19349663;
			int hashZ = ((int) (position.z * 10)) * 83492791;
			return hashX ^ hashY ^ hashZ;
		}

		private int GetHash(int x, int y)
		{
			return ((x << 3) ^ y ^ (x >> 27));
		}
	}
}
