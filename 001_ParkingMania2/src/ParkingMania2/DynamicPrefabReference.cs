/*
 * A prefab reference that, in play mode, will not spawn its prefab near any FreezingObject, and
 * removes an already spawned instance when one comes close. Nearness is either a plain distance
 * test or, for objects with non-empty Bounds, a distance gate plus an overlap test between flat XZ
 * footprints. Each footprint is built from the eight corners of a bounds box, reduced to a convex
 * hull on the ground plane. Outside play mode, spawning falls through to the base class.
 */
using System.Linq;
using ParkingMania2.Geometry;
using ParkingMania2.PrefabManagement;
using UnityEngine;

namespace ParkingMania2
{
	public class DynamicPrefabReference : PrefabReference
	{
		private const float LocalBoundsScale = 1f;

		private Vector3[] _points;

		public override void SpawnPrefab()
		{
			if (!Application.isPlaying)
			{
				base.SpawnPrefab();
				return;
			}

			if (Instance == null && Reference != null)
			{
				// The footprint must be built before the nearness test, which reads _points.
				ExtractPointsFromReference();
				if (!IsCloseToNonSpawnPoint())
				{
					base.SpawnPrefab();
				}
			}
		}
		
		public void CheckSpawnPoints()
		{
			if (IsInstanceSpawned && IsCloseToNonSpawnPoint())
			{
				DestroyPrefab();
			}
		}
		
		public void CheckSpawnPoints(FreezingObject freezingObject)
		{
			if (IsInstanceSpawned && IsCloseToNonSpawnPoint(freezingObject))
			{
				DestroyPrefab();
			}
		}

		private bool IsCloseToNonSpawnPoint()
		{
			foreach (var freezingObject in FreezingObject.FreezingObjects)
			{
				if (IsCloseToNonSpawnPoint(freezingObject))
				{
					return true;
				}
			}

			return false;
		}

		private bool IsCloseToNonSpawnPoint(FreezingObject freezingObject)
		{
			if (freezingObject == null)
			{
				return false;
			}
			var position = transform.position;

			var bounds = freezingObject.Bounds.size;

			// With non-empty bounds, the object must be within twice ActivateRadius and the
			// footprints must overlap. Otherwise a sphere test applies: Radius 5 and
			// ActivateRadius 10 mark anything closer than 15 as near.
			if (bounds.sqrMagnitude > 0)
			{
				var delta = position - freezingObject.transform.position;
				if (delta.magnitude < 2 * ActivateRadius && Intersects(freezingObject))
				{
					return true;
				}
			}
			else
			{
				if ((position - freezingObject.transform.position).magnitude < freezingObject.Radius + ActivateRadius)
				{
					return true;
				}
			}
			
			return false;
		}

		private void ExtractPointsFromReference()
		{
			var objectPrefab = Instance != null ? Instance :  ResourceManager.GetPrefab(ReferenceObject);
			if (objectPrefab != null)
			{
				var itemPrefabTransform = objectPrefab.transform;
				var bounds = HelperFunctions.GetLocalBounds(itemPrefabTransform, true, true, false);
				_points = ExtractPointsFromCollider(itemPrefabTransform, bounds, itemPrefabTransform).Select(p => p * LocalBoundsScale).ToArray();
			}
		}

		private Vector3[] ExtractLocalPointsFromCollider(Transform boundsTransform, Bounds objectCollider)
		{
			var points = new Vector3[8];
			for (var i = 0; i < 8; i++)
			{
				// Bits 0, 1 and 2 of i choose the sign on X, Y and Z, so i = 5 gives (+1, -1, +1),
				// and the loop covers all eight corners.
				points[i] = new Vector3((i & 0x01) > 0 ? 1 : -1, (i & 0x02) > 0 ? 1 : -1, (i & 0x04) > 0 ? 1 : -1);
				points[i] = objectCollider.center + Vector3.Scale(points[i], objectCollider.extents);
				points[i] = boundsTransform.TransformPoint(points[i]);
			}

			points = Math3d.ConvexHullXZ(points);
			return points;
		}

		private Vector3[] ExtractPointsFromCollider(Transform boundsTransform, Bounds objectCollider)
		{
			// Uses this reference's own transform as the local frame.
			return  ExtractPointsFromCollider(boundsTransform, objectCollider, transform);
		}
		
		private Vector3[] ExtractPointsFromCollider(Transform boundsTransform, Bounds objectCollider, Transform objectTransform)
		{
			var points = ExtractLocalPointsFromCollider(boundsTransform, objectCollider);

			points = points.Select(p => objectTransform.InverseTransformPoint(p)).ToArray();
			// Zeroing Y flattens the points onto the local ground plane before the second hull.
			points = points.Select(p => Vector3.Scale(p, new Vector3(1, 0, 1))).ToArray();
			points = Math3d.ConvexHullXZ(points);
			
			return points;
		}
		
		private bool Intersects(FreezingObject freezingObject)
		{
			var freezingObjectPoints = ExtractPointsFromCollider(freezingObject.transform, freezingObject.Bounds);

			for (var i = 0; i < _points.Length; i++)
			{
				for (var j = 0; j < freezingObjectPoints.Length; j++)
				{
					// Any crossing pair of hull edges means the footprints overlap. The modulo
					// closes each polygon by joining its last point to its first.
					if (Math3d.AreLineSegmentsCrossing(_points[i], _points[(i + 1) % _points.Length], freezingObjectPoints[j], freezingObjectPoints[(j + 1) % freezingObjectPoints.Length]))
					{
						return true;
					}
				}
			}

			// The two containment checks catch the case where one footprint lies wholly inside the
			// other and no edges cross.
			for (int i = 0; i < freezingObjectPoints.Length; i++)
			{
				if (Math3d.IsInsideConvexHullXZ(freezingObjectPoints[i], _points))
				{
					return true;
				}
			}

			for (int i = 0; i < _points.Length; i++)
			{
				if (Math3d.IsInsideConvexHullXZ(_points[i], freezingObjectPoints))
				{
					return true;
				}
			}

			return false;
		}
	}
}
