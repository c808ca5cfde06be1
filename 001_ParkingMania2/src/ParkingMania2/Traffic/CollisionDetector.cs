/*
 * Builds a tree of rays at the front of the controlled vehicle and measures the nearest obstacle
 * along them, with a cap of 8. CollisionDetector builds the tree once from the vehicle's length
 * and width and re-aims its left, centre and right groups from the steer value. It then either
 * casts every ray at once or casts one ray per call in round-robin order.
 * CompositeRayConfiguration nodes offset and rotate their children. SimpleRayConfiguration leaves
 * cast one speed-scaled ray through CollisionDetectionUtils. LimitsInfo turns a measured distance
 * into an acceleration value.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.Traffic
{
	public class CollisionDetector
	{
		#region Fields

		Vehicle _controlledVehicle;
		float _raycastSideLength;
		Vector3 _bodyCenterPoint;

		/// <summary>
		/// Root of the ray tree. It is null until CreateRayConfiguration runs, and until then the
		/// methods that check it return DefaultDistance or do nothing.
		/// </summary>
		RayConfiguration _rayConfiguration;

		/// <summary>
		/// This leaf instance sits under every shifted branch. On its own it casts straight ahead
		/// from _bodyCenterPoint for GetObstacleDistances.
		/// </summary>
		SimpleRayConfiguration _smallRay;
		private CompositeRayConfiguration _leftRayGroup;
		private CompositeRayConfiguration _centerRayGroup;
		private CompositeRayConfiguration _rightRayGroup;
		private CompositeRayConfiguration _leftSideRay;
		private CompositeRayConfiguration _rightSideRay;

		/// <summary>
		/// The steer value is divided by this when the groups are re-aimed. For example, steer 0.75
		/// gives a sideways slope of 0.5 per unit forward.
		/// </summary>
		private const float SteerElasticFactor = 1.5f;
		private const float SteerCoefficient = 0.5f;
		private const float DefaultDistance = 8f;
		private const float RaycastHeight = 0.6f;
		/// <summary>
		/// Side rays switch on only past this steer value: the right side ray above 0.15, the left
		/// side ray below −0.15.
		/// </summary>
		private const float SideRaySensitive = 0.15f;

		/// <summary>
		/// Holds one cached distance per ray, filled in round-robin. It is sized from the ray count
		/// at creation, when both side rays are enabled.
		/// </summary>
		float[] _rayDistances = new float[0];

		/// <summary>
		/// Depth-first index, among enabled leaves, of the ray to cast next.
		/// </summary>
		public int NextRay;
		#endregion

		#region Methods
		
		/// <summary>
		/// Must run before the other methods, because they all depend on the tree built here.
		/// DrawCurrentRay does not check whether the tree exists.
		/// </summary>
		public void Inialize(Vehicle controlledVehicle, float raycastLength)
		{
			_controlledVehicle = controlledVehicle;

			_raycastSideLength = raycastLength;

			CreateRayConfiguration();
		}

		public void UpdateRayConfiguration(float steerValue)
		{
			if (_rayConfiguration != null)
			{
				// Each group's rotation is replaced by a turn toward (k·steer/1.5, 0, 1). k is 2
				// for the left group when steer is negative and for the centre group when steer is
				// positive, otherwise 1. Example: steer −0.6 aims the left group at x −0.8 and the
				// others at −0.4.
				_leftRayGroup.Rotation = Quaternion.FromToRotation(Vector3.forward,
					new Vector3((steerValue < 0 ? 2 : 1) * steerValue / SteerElasticFactor, 0, 1));
				_rightRayGroup.Rotation = Quaternion.FromToRotation(Vector3.forward,
					new Vector3(steerValue / SteerElasticFactor, 0, 1));
				_centerRayGroup.Rotation = Quaternion.FromToRotation(Vector3.forward,
					new Vector3((steerValue < 0 ? 1 : 2) * steerValue / SteerElasticFactor, 0, 1));

				bool change = false;
				// A side ray is toggled only when its state changes. A change alters the ray
				// count, and the cached counts up the tree then need Recalculate.
				if (_rightSideRay.Enabled != steerValue > SideRaySensitive)
				{
					_rightSideRay.Enabled = steerValue > SideRaySensitive;
					change = true;
				}
				if (_leftSideRay.Enabled != steerValue < -SideRaySensitive)
				{
					_leftSideRay.Enabled = steerValue < -SideRaySensitive;
					change = true;
				}

				if (change)
					_rayConfiguration.Recalculate();

				// Keeps the round-robin index within the new count after side rays drop out. For
				// example, index 7 with 6 rays becomes 1.
				NextRay %= _rayConfiguration.RayCount;
			}
		}

		/// <summary>
		/// Casts only the ray at NextRay, stores its distance and advances the index. It returns
		/// the minimum of DefaultDistance and the first RayCount cached slots. A full sweep of 8
		/// rays therefore takes 8 calls, and older readings still count meanwhile.
		/// </summary>
		public float GetVehicleDistanceFromNextRay()
		{
			float minDistance = DefaultDistance;
			if (_rayConfiguration != null)
			{
				var startPoint =
					_controlledVehicle.VehiclePhysics.Rigidbody.transform.TransformPoint(_bodyCenterPoint);
				// The tree's world rotation is the turn from world forward to GetDirection(), so
				// every ray follows that vector.
				var rotation = Quaternion.FromToRotation(Vector3.forward, _controlledVehicle.VehiclePhysics.GetDirection());

				_rayDistances[NextRay] = _rayConfiguration.GetDistance(_controlledVehicle, startPoint, rotation, NextRay);

				int rayCount = _rayConfiguration.RayCount;
				NextRay = (NextRay + 1) % rayCount;
				for (int i = 0; i < rayCount; i++)
					minDistance = Mathf.Min(minDistance, _rayDistances[i]);
			}
			return minDistance;
		}

		/// <summary>
		/// Casts every enabled ray in one call and returns the nearest hit, capped at
		/// DefaultDistance. It neither reads nor updates the round-robin cache.
		/// </summary>
		public float GetVehicleDistance()
		{
			if (_rayConfiguration != null)
			{
				var startPoint =
					_controlledVehicle.VehiclePhysics.Rigidbody.transform.TransformPoint(_bodyCenterPoint);
				var rotation = Quaternion.FromToRotation(Vector3.forward, _controlledVehicle.VehiclePhysics.GetDirection());
				return _rayConfiguration.GetDistance(_controlledVehicle, startPoint, rotation);
			}
			return DefaultDistance;
		}

		/// <summary>
		/// Uses only the single forward leaf, without any branch offset. It lowers the Vehicle and
		/// Crossroad entries of result, so both keys must already exist, because the leaf reads
		/// them before writing.
		/// </summary>
		public void GetObstacleDistances(Dictionary<TrafficAI.StopReason, float> result)
		{
			if (_smallRay != null)
			{
				var startPoint =
					_controlledVehicle.VehiclePhysics.Rigidbody.transform.TransformPoint(_bodyCenterPoint);
				var rotation = Quaternion.FromToRotation(Vector3.forward, _controlledVehicle.VehiclePhysics.GetDirection());
				_smallRay.GetDistances(_controlledVehicle, startPoint, rotation, result);
			}
		}

		/// <summary>
		/// The value 100 exceeds DefaultDistance, so slots not yet measured again never lower the
		/// round-robin minimum.
		/// </summary>
		public void Reset()
		{
			NextRay = 0;
			for (int i = 0; i < _rayDistances.Length; i++)
				_rayDistances[i] = 100f;
		}

		public void DrawCurrentRay()
		{
			var startPoint = _controlledVehicle.VehiclePhysics.Rigidbody.transform.TransformPoint(_bodyCenterPoint);
			var rotation = Quaternion.FromToRotation(Vector3.forward, _controlledVehicle.VehiclePhysics.GetDirection());
			_rayConfiguration.DrawGizmos(_controlledVehicle, startPoint, rotation, NextRay);
		}

		/// <summary>
		/// Draws every enabled ray when all is true and the tree exists. Otherwise it draws only
		/// the forward leaf.
		/// </summary>
		public void DrawGizmos(bool all)
		{
			Gizmos.color = Color.blue;
			GUI.contentColor = Color.blue;
			if (all && _rayConfiguration != null)
			{
				var startPoint = _controlledVehicle.VehiclePhysics.Rigidbody.transform.TransformPoint(_bodyCenterPoint);
				var rotation = Quaternion.FromToRotation(Vector3.forward, _controlledVehicle.VehiclePhysics.GetDirection());

				_rayConfiguration.DrawGizmos(_controlledVehicle, startPoint, rotation);
			}
			else if (_smallRay != null)
			{
				var startPoint = _controlledVehicle.VehiclePhysics.Rigidbody.transform.TransformPoint(_bodyCenterPoint);
				var rotation = Quaternion.FromToRotation(Vector3.forward, _controlledVehicle.VehiclePhysics.GetDirection());

				_smallRay.DrawGizmos(_controlledVehicle, startPoint, rotation);
			}
		}

		public void CreateRayConfiguration()
		{
			// The outer branches start 0.2 inside each side of the body and are turned outward by
			// a slope of 0.1 per unit forward.
			float raycastSide = 0.2f;
			float length = _controlledVehicle.VehiclePhysics.Length / 2f;
			float width = _controlledVehicle.VehiclePhysics.Width / 2f;

			// Example: a vehicle 4 long puts the ray origin 0.6 up and 2.2 forward of its centre.
			_bodyCenterPoint = new Vector3(0, RaycastHeight, length * 1.1f); //front of car

			float side = 0.25f;
			// h equals side/√3, the distance from an equilateral triangle's centre to a vertex,
			// about 0.144. downVector is the top vertex and leftVector the lower vertex at x
			// +0.125, both around the ray origin.
			float h = side * Mathf.Sqrt(3) / 3;

			var downVector = new Vector3(0, h);
			var leftVector = new Vector3(side * .5f, -1* h / 2);

			_smallRay = new SimpleRayConfiguration(Vector3.forward, _raycastSideLength);
			var downRay = new CompositeRayConfiguration(downVector).Add(_smallRay);
			var leftRay = new CompositeRayConfiguration(leftVector).Add(_smallRay);

			// Holds two leaves, one at each of those vertex offsets. This single instance is
			// reused by the left, right and centre branches.
			var threeRays = new CompositeRayConfiguration().AddRange(downRay, leftRay);

			var leftRays = new CompositeRayConfiguration(
				Quaternion.FromToRotation(Vector3.forward, new Vector3(-raycastSide / 2, 0, 1)),
				new Vector3(-width + raycastSide, 0, 0)
				)
				.Add(threeRays);

			var rightRays = new CompositeRayConfiguration(
				Quaternion.FromToRotation(Vector3.forward, new Vector3(raycastSide / 2, 0, 1)),
				new Vector3(width - raycastSide, 0, 0)
				)
				.Add(threeRays);

			// Side rays are a quarter of the length and point about 63° from forward (0.5 across
			// for every 0.25 forward).
			var singleRay = new SimpleRayConfiguration(Vector3.forward, _raycastSideLength / 4f);
			_leftSideRay = new CompositeRayConfiguration(Quaternion.FromToRotation(Vector3.forward, new Vector3(-0.5f, 0, 0.25f))).Add(singleRay);
			_rightSideRay = new CompositeRayConfiguration(Quaternion.FromToRotation(Vector3.forward, new Vector3(0.5f, 0, 0.25f))).Add(singleRay);

			// Add also attaches the side ray to leftRays and rightRays themselves, giving each
			// outer group three rays: two triangle rays and one side ray.
			_leftRayGroup = new CompositeRayConfiguration().AddRange(leftRays.Add(_leftSideRay));
			_rightRayGroup = new CompositeRayConfiguration().AddRange(rightRays.Add(_rightSideRay));

			_centerRayGroup = new CompositeRayConfiguration().Add(threeRays);

			// In depth-first order, indices 0–2 are the left group, 3–4 the centre and 5–7 the
			// right group, making 8 rays while both side rays are enabled.
			_rayConfiguration = new CompositeRayConfiguration().AddRange(_leftRayGroup, _centerRayGroup, _rightRayGroup);

			_rayDistances = new float[_rayConfiguration.RayCount];
		}

		#endregion
	}

	/// <summary>
	/// Three distance fractions, scaled by speed into thresholds that split distance into zones for
	/// full braking, easing, holding and accelerating.
	/// </summary>
	public struct LimitsInfo
	{
		#region Fields

		public float AccelerationFraction;
		public float StopFraction;
		public float DeccelerationFraction;

		public const float MinDistance = 1f;
		public const float IdealSpeed = 6f;
		public const float MinK = 0.2f;
		#endregion

		#region Contructor

		public LimitsInfo(float accelerationFraction, float stopFraction, float deccelerationFraction)
		{
			AccelerationFraction	= accelerationFraction;
			StopFraction			= stopFraction;
			DeccelerationFraction	= deccelerationFraction;
		}
		#endregion

		#region Methods

		public float GetDistanceBasedAcceleration(float distance, IVehicle controlledVehicle)
		{
			// p is speed divided by 6, floored at 0.2. Each threshold moves linearly from 1 at p 0
			// to its fraction at p 1.
			var p = controlledVehicle.VehiclePhysics.GetDirSpeed() / IdealSpeed;
			p = Math.Max(p, MinK);
			var accelDistance = 1f + (AccelerationFraction - 1f) * p;
			var stopDistance = 1f + (StopFraction - 1f) * p;
			var deccelDistance = 1f + (DeccelerationFraction - 1f) * p;
			// The zones assume the decel threshold is below stop, which is below accel. If stop
			// equals decel, the middle zone is empty and its division is never reached. Example at
			// speed 6 with fractions 4, 2 and 1.5: distance 1.2 gives −1, 1.75 gives −0.25 and 3
			// gives 0.
			if (distance < deccelDistance)
			{
				return -1f;
			}

			if (distance < stopDistance)
			{
				var value = (stopDistance - distance) / (stopDistance - deccelDistance);
				value = value * value;
				return -value;
			}
			if (distance < accelDistance)
				return 0f;

			// 1 − accelDistance is negative here, but squaring drops the sign. Continuing the
			// example, distance 6 gives ((6−4)/(1−4))² ≈ 0.44.
			var acceleration = (distance - accelDistance) / (1 - accelDistance);
			acceleration = acceleration * acceleration;
			return acceleration;
		}
		#endregion
	}

	/// <summary>
	/// Composite ray tree. The childNum overloads address one leaf by its depth-first index among
	/// enabled leaves. RayCount is a cached value that Recalculate refreshes.
	/// </summary>
	public abstract class RayConfiguration
	{
		public abstract float GetDistance(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation);
		public abstract float GetDistance(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation, int childNum);
		public abstract void GetDistances(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation, Dictionary<TrafficAI.StopReason, float> result);
		public abstract void DrawGizmos(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation);
		public abstract void DrawGizmos(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation, int childNum);
		public abstract List<SimpleRayConfiguration> Flatten();
		public abstract int RayCount { get; }
		public abstract void Recalculate();
	}
	
	public class SimpleRayConfiguration : RayConfiguration
	{
		private const bool dependsOnSpeed = true;
		private const float normalSpeed = 3f;
		private const float minimalLengthFactor = .5f;
		private const float distanceOffset = 2f;

		private Vector3 rayDirection;
		private float rayLength;

		public SimpleRayConfiguration(Vector3 rayDirection, float rayLength)
		{
			this.rayDirection = rayDirection;
			this.rayLength = rayLength;
		}

		public override int RayCount
		{
			get { return 1; }
		}

		public override void Recalculate()
		{
			;
		}

		public override float GetDistance(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation, int childNum)
		{
			return GetDistance(controlledVehicle, startPoint, rotation);
		}

		public override float GetDistance(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation)
		{
			// The ray length is rayLength × max(speed/3, 0.5). Speed 6 doubles it, and speed 0 or
			// a negative speed halves it.
			var rayDir = rotation * rayDirection;

			float length = 1f;
			if (dependsOnSpeed)
				length *= controlledVehicle.VehiclePhysics.GetDirSpeed() / normalSpeed;
			length = Mathf.Max(length, minimalLengthFactor);
			length *= rayLength;

			return CollisionDetectionUtils.GetVehicleDistance(new Ray(startPoint, rayDir), length);
		}

		public override void GetDistances(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation, Dictionary<TrafficAI.StopReason, float> result)
		{
			var rayDir = rotation * rayDirection;

			float length = 1f;
			if (dependsOnSpeed)
				length *= controlledVehicle.VehiclePhysics.GetDirSpeed() / normalSpeed;
			length = Mathf.Max(length, minimalLengthFactor);
			length *= rayLength;

			var ray = new Ray(startPoint, rayDir);
			var vehicleDistance = CollisionDetectionUtils.GetVehicleDistance(ray, length);
			// Each entry only gets smaller, since it keeps the minimum of its current value and
			// this ray's distance. Several leaves can therefore report into one dictionary.
			var trafficLighDistance = CollisionDetectionUtils.GetTrafficLightDistance(controlledVehicle, startPoint, ray, length);

			result[TrafficAI.StopReason.Vehicle] = Mathf.Min(result[TrafficAI.StopReason.Vehicle], vehicleDistance);
			result[TrafficAI.StopReason.Crossroad] = Mathf.Min(result[TrafficAI.StopReason.Crossroad], trafficLighDistance);
		}

		public override void DrawGizmos(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation)
		{
			var rayDir = rotation * rayDirection;

			float length = 1f;
			if (dependsOnSpeed)
				length *= controlledVehicle.VehiclePhysics.GetDirSpeed() / normalSpeed;
			length = Mathf.Max(length, minimalLengthFactor);
			length *= rayLength;

			Gizmos.DrawLine(startPoint, startPoint + rayDir.normalized * length);
		}

		public override void DrawGizmos(Vehicle controlledVehicle, Vector3 startPoint, Quaternion rotation, int childNum)
		{
			DrawGizmos(controlledVehicle, startPoint, rotation);
		}

		public override List<SimpleRayConfiguration> Flatten()
		{
			var result = new List<SimpleRayConfiguration>();
			// Returns a new leaf with the same direction and length, not this instance.
			result.Add(new SimpleRayConfiguration(rayDirection, rayLength));
			return result;
		}
	}

	public class CompositeRayConfiguration : RayConfiguration
	{
		/// <summary>
		/// Children may be shared with other composites. _rayCount is refreshed from them only by
		/// Recalculate, which Add, AddRange and Clear call. Changing Enabled does not refresh it.
		/// </summary>
		private List<RayConfiguration> _children = new List<RayConfiguration>();
		private Quaternion rotation;
		private Vector3 shift;
		private int _rayCount;

		public CompositeRayConfiguration(Quaternion rotation, Vector3 shift)
		{
			this.Rotation = rotation;
			this.Shift = shift;
			this.Enabled = true;
		}

		public CompositeRayConfiguration(Quaternion rotation) : this(rotation, Vector3.zero) { }
		public CompositeRayConfiguration(Vector3 shift) : this(Quaternion.identity, shift) { }
		public CompositeRayConfiguration() : this(Quaternion.identity, Vector3.zero) { }

		public Quaternion Rotation
		{
			get { return rotation; }
			set { rotation = value; }
		}

		public bool Enabled { get; set; }

		public Vector3 Shift
		{
			get { return shift; }
			set { shift = value; }
		}

		public override int RayCount
		{
			get { return _rayCount; }
		}

		/// <summary>
		/// A disabled node reports 0 rays, which lets the index walks skip it. Its children are
		/// refreshed recursively first.
		/// </summary>
		public override void Recalculate()
		{
			int rayCount = 0;
			if (Enabled)
			{
				foreach (var child in _children)
				{
					child.Recalculate();
					rayCount += child.RayCount;
				}
			}
			_rayCount = rayCount;
		}

		public override float GetDistance(Vehicle controlledVehicle, Vector3 startPoint, Quaternion addRotation)
		{
			float distance = 8f;
			if (Enabled)
			{
				// The shift is turned only by the parent's rotation, not by this node's own. The
				// children receive both rotations combined.
				var myRotation = addRotation * rotation;
				var myStart = addRotation * Shift + startPoint;

				foreach (var child in _children)
				{
					distance = Math.Min(distance, child.GetDistance(controlledVehicle, myStart, myRotation));
				}
			}

			return distance;
		}

		/// <summary>
		/// Finds the child whose index range contains childNum and passes the local index down. For
		/// example, with child counts 3, 2 and 3, index 4 reaches the second child as index 1. An
		/// out-of-range index or a disabled node gives 8.
		/// </summary>
		public override float GetDistance(Vehicle controlledVehicle, Vector3 startPoint, Quaternion addRotation, int childNum)
		{
			if (Enabled)
			{
				int rayNum = 0;
				foreach (var child in _children)
				{
					var tempRayCount = child.RayCount;
					if (rayNum + tempRayCount > childNum)
					{
						return child.GetDistance(controlledVehicle, addRotation * Shift + startPoint, addRotation * rotation,
							childNum - rayNum);
					}
					rayNum += tempRayCount;
				}
			}

			return 8f;
		}

		public override void GetDistances(Vehicle controlledVehicle, Vector3 startPoint, Quaternion addRotation, Dictionary<TrafficAI.StopReason, float> result)
		{
			if (!Enabled)
				return;
			var myRotation = addRotation * rotation;
			var myStart = addRotation * Shift + startPoint;

			foreach (RayConfiguration child in _children)
			{
				child.GetDistances(controlledVehicle, myStart, myRotation, result);
			}
		}

		public override void DrawGizmos(Vehicle controlledVehicle, Vector3 startPoint, Quaternion addRotation)
		{
			if (!Enabled)
				return;
			var me = addRotation * rotation;
			var myStart = addRotation * Shift + startPoint;

			foreach (var child in _children)
			{
				child.DrawGizmos(controlledVehicle, myStart, me);
			}
		}

		/// <summary>
		/// Uses the same index walk as GetDistance and draws nothing when childNum is out of range.
		/// </summary>
		public override void DrawGizmos(Vehicle controlledVehicle, Vector3 startPoint, Quaternion addRotation, int childNum)
		{
			if (!Enabled)
				return;
			int rayNum = 0;
			foreach (var child in _children)
			{
				var tempRayCount = child.RayCount;
				if (rayNum + tempRayCount > childNum)
				{
					child.DrawGizmos(controlledVehicle, addRotation * Shift + startPoint, addRotation * rotation, childNum - rayNum);
					return;
				}
				rayNum += tempRayCount;
			}
		}

		public override List<SimpleRayConfiguration> Flatten()
		{
			var result = new List<SimpleRayConfiguration>();
			return result;
		}

		public CompositeRayConfiguration Add(RayConfiguration rayConfiguration)
		{
			_children.Add(rayConfiguration);
			Recalculate();
			return this;
		}

		public CompositeRayConfiguration AddRange(params RayConfiguration[] rayConfigurations)
		{
			foreach (var configuration in rayConfigurations)
			{
				Add(configuration);
			}
			Recalculate();
			return this;
		}

		/// <summary>
		/// Unlike the params overload, this adds all children before a single Recalculate.
		/// </summary>
		public CompositeRayConfiguration AddRange(IEnumerable<RayConfiguration> rayConfigurations)
		{
			_children.AddRange(rayConfigurations);
			Recalculate();
			return this;
		}

		public CompositeRayConfiguration Clear()
		{
			_children.Clear();
			Recalculate();
			return this;
		}
	}
}
