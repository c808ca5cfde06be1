/*
 * Drives an AI vehicle along a TrafficWay on each physics step. FixedUpdate gathers obstacle
 * distances, turns them and the speed limits into a throttle, moves a target point along the way,
 * and steers toward it. Obstacles are reported by a trigger box that is moved round-robin to three
 * positions ahead on the way, one per step, and its reports fill _collisionInfos and
 * _stageWithCollision. The trigger and this obstacle logic are active only for
 * WheelVehiclePhysicsWP7 vehicles. A collision stops driving for a short random time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ParkingMania2.Geometry;
using ParkingMania2.PrefabManagement;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.VehiclesPhysics;

namespace ParkingMania2.Traffic
{
    public class TrafficAI : MonoBehaviour, IVehicleController
    {
        #region fileds

        /// <summary>
        /// Per-reason values handed to LimitsInfo. GetDistanceBasedAcceleration looks up every
        /// reason found in _obstacleDistance here, so any reason written into that dictionary needs
        /// an entry, or the lookup throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<StopReason, LimitsInfo> DistanceLimits = new Dictionary<StopReason, LimitsInfo>(StopReasonComparer.Instance)
        {
            {StopReason.Crossroad, new LimitsInfo(3.5f,2.5f,1f)},
            {StopReason.Vehicle, new LimitsInfo(10f, 2f, 0.5f) },
            {StopReason.WaitForWaypoint, new LimitsInfo(-8f, -7f, -5) },
        };



        private CollisionDetector _collisionDetector = new CollisionDetector();
        private IVehicle _controlledVehicle;
        private Rigidbody _controlledRigidbody;
        private AITriggerCollider _trafficPredictionObject;
        private Vector3 _lastPos;
        private Vector3 _bodyCenterPoint;
        private float _nextDirProjection;
        private float _steerValue;
        private float _deltaSpeedLimit;
        private float _deltaVehicleSpeed;
        private float _lastSpeed;
        private float _lastAcceleration;
        private float _lastSteer;
        private bool _enabled = true; 
         private const float RaycastSideLength = 12f;
         private const float SteerMultiplier = 10f;
         private const float RaycastHeight = 0.6f;
         private const float MaxSpeedLimit = 40f;
         private const float MinSpeedLimit = 10f;
         private const float WheelMinRotation = 0.2f;
         private const float MaxSteerDelta = 0.25f;
        Dictionary<StopReason, float> _obstacleDistance = new Dictionary<StopReason, float>(StopReasonComparer.Instance);
        private Vector3 _lastDestination;
        private StopReason _stopReason;
        private float? _vehicleCrashStayTime;

        /// <summary>
        /// Setting true starts a random pause of 0.25 to 3 seconds from now, and each further
        /// collision restarts it with a new length. Setting false stores the current time, so the
        /// getter reports false at once.
        /// </summary>
        private bool IsVehicleCrashed
        {
            get { return _vehicleCrashStayTime.HasValue && _vehicleCrashStayTime > Time.time; }
            set
            {
                if (value)
                {
                    _vehicleCrashStayTime = Time.time + UnityEngine.Random.Range(0.25f, 3);
                }
                else
                {
                    _vehicleCrashStayTime = Time.time;
                }
            }
        }

        /// <summary>
        /// Disabling always takes effect. Enabling a disabled controller is refused without notice
        /// while the space around the vehicle is occupied, so callers have to read Enabled back to
        /// learn the result. Every change that is accepted resets the prediction trigger.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    if (!_enabled && _controlledVehicle != null) //First condition reduce collidersCheck calls.
                    {
                        IVehiclePhysics physics = _controlledVehicle.VehiclePhysics;
                        Vector3 localForwardCollider;
                        // Two spheres of radius Width/1.5 sit ahead of and behind the rigidbody
                        // position along its forward axis. This is the layout SpawnPlace uses, but
                        // without the height lift.
                        localForwardCollider = _controlledVehicle.VehiclePhysics.Rigidbody.transform.forward.normalized * (physics.Length / 1.5f - physics.Width / 2);
                        Vector3 centerPoint = _controlledVehicle.VehiclePhysics.Rigidbody.transform.position;
                        bool blocked = Physics.CheckSphere(centerPoint + localForwardCollider, physics.Width / 1.5f, ~Layers.LayerMaskGroundOrDefault&Layers.LayerMaskNotTriggers)
                                       || Physics.CheckSphere(centerPoint - localForwardCollider, physics.Width / 1.5f, ~Layers.LayerMaskGroundOrDefault & Layers.LayerMaskNotTriggers);
                        if (blocked)
                        {
                            return;
                        }
                    }
                    _enabled = value;
                    if (_trafficPredictionObject != null)
                    {
                        _trafficPredictionObject.Reset();
                    }
                }
            }
        }

        private TrafficWay _way;
        /// <summary>
        /// A non-null way re-targets at once through CalculateNextDirProjection, which reads
        /// ControlledVehicle, so a vehicle must already be set.
        /// </summary>
        public TrafficWay Way
        {
            get { return _way; }
            set
            {
                _way = value;
                CalculateNextDirProjection();
            }
        }

        public IVehicle ControlledVehicle
        {
            get
            {
                return _controlledVehicle;
            }
            set
            {
                SetVehicle(value);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Moves the collision subscription from the previous vehicle to the new one. A null
        /// vehicle returns right after unsubscribing, leaving the old rigidbody and targets in the
        /// fields.
        /// </summary>
        private void SetVehicle(IVehicle vehicle)
        {
            if (_controlledVehicle != null)
            {
                _controlledVehicle.CollisionEntered -= OnVehicleCollisionEntered;
            }
            _controlledVehicle = vehicle;
            if (_controlledVehicle == null) return;
            // Only Vehicle instances pass this cast; any other IVehicle throws
            // InvalidCastException here, after it has already been stored.
            Vehicle vehicleObject = (Vehicle)_controlledVehicle;

            _controlledVehicle.CollisionEntered += OnVehicleCollisionEntered;
            _controlledRigidbody = vehicleObject.VehiclePhysics.Rigidbody;
            _currentTarger = _lastPos = ControlledVehicle.VehiclePhysics.Rigidbody.transform.position;
            CalculateRaycastPoints();
            CalculateNextDirProjection();

            // Must run before the detector choice below, because it decides whether this vehicle
            // has a _trafficPredictionObject.
            InitializePredictionObject();
            if (_trafficPredictionObject == null)
            {
                _collisionDetector.Reset();
            }
            else
            {
                _collisionDetector.Inialize(vehicleObject, RaycastSideLength);
            }
            // Clears any crash pause left over from the previous vehicle.
            IsVehicleCrashed = false;
        }

        private void OnVehicleCollisionEntered(Collision obj)
        {
            IsVehicleCrashed = true;
        }

        /// <summary>
        /// Kinematic vehicles are left alone. With no way, no current waypoint or an active crash
        /// pause, both controls are set to zero on every step.
        /// </summary>
        private void FixedUpdate()
        {
            if (_controlledVehicle == null || _controlledVehicle.VehiclePhysics.Rigidbody.isKinematic)
            {
                return;
            }
            if (Way == null || Way.CurrentWaypoint == null || IsVehicleCrashed)
            {
                _controlledVehicle.Steer(0);
                _controlledVehicle.Accelerate(0);
                return;
            }

            // Order matters here: first the stage report from the trigger position of the previous
            // step is read, then it is used for driving, and only then is the trigger moved to the
            // next stage.
            UpdateStageCollisionInfo();
            //Driving
            DriveVehicle(_controlledVehicle);
            MovePredictionObject();
        }

        /// <summary>
        /// Without a trigger nothing is written, so _obstacleDistance keeps its earlier contents,
        /// which are empty if no trigger ever existed. An empty dictionary means no obstacle limit.
        /// </summary>
        private void GetObstacleDistance()
        {
            if (_trafficPredictionObject == null)
            {
                return;
            }

            //Obstacles
            if (_stageWithCollision > 0)//Check if there is one stage with vehicle. No -- just neutral.
            {
                // Rays, bent by the current steer, are cast only while at least one of the three
                // stages reports a vehicle. Otherwise the distance is the neutral 8 and the
                // detector is reset.
                _collisionDetector.UpdateRayConfiguration(_steerValue);
                _obstacleDistance[StopReason.Vehicle] = _collisionDetector.GetVehicleDistanceFromNextRay();
            }
            else
            {
                _obstacleDistance[StopReason.Vehicle] = 8f;
                _collisionDetector.Reset();
            }

            //TrafficLight
            _obstacleDistance[StopReason.Crossroad] = 8f;
            // Only stage 0, the trigger placed at the vehicle's own point on the way, supplies the
            // light. A light that isn't green and passes the angle test against the vehicle's
            // rotation sets the distance to 0; every other case leaves 8.
            TrafficLight nextLight = _collisionInfos[0].TrafficLight;
            if (nextLight != null && nextLight.CurrentState != TrafficLight.TrafficLightState.Green)
            {
                if (nextLight.WillCollideByAngle(_controlledVehicle.VehiclePhysics.Rigidbody.transform.rotation.eulerAngles))
                {
                    _obstacleDistance[StopReason.Crossroad] = 0;
                }
            }


        }

        private const float BrakingDistance = 20f;
        private const float SpeedLimitAccelerationMultiplier = 0.05f;
        /// <summary>
        /// Builds the throttle in the range -1 to 1 from three limits: the obstacle value, a speed
        /// limit lowered on curves and before a sharp turn, and a rate cap that lets the throttle
        /// rise only gradually. It reads _steerValue from the previous step and stores _lastSpeed
        /// and _lastAcceleration for the next one.
        /// </summary>
        private float GetAcceleration(Dictionary<StopReason, float> distances)
        {
            //Minimal acceleration.
            float acceleration = GetDistanceBasedAcceleration(distances);

            float speedLimit = Way.CurrentWaypoint.SpeedLimit;
            float steerAbs = Mathf.Abs(_steerValue);
            if (steerAbs > WheelMinRotation)
            {
                // Lerp from 40 down to 10 by the steer amount. For example |steer| 0.6 gives 40 -
                // 30 × 0.6 = 22, which replaces the waypoint limit if it is lower.
                float curveSpeed = Mathf.Lerp(MaxSpeedLimit, MinSpeedLimit, steerAbs);
                speedLimit = Mathf.Min(curveSpeed, speedLimit);
            }

            // XZ distance from the vehicle position to the current target, less half the vehicle
            // length; it is negative when the target is closer than that.
            float distToSpeedLimitPoint = Math3d.XZDistance(_currentTarger, ControlledVehicle.VehiclePhysics.Rigidbody.transform.position) - _controlledVehicle.VehiclePhysics.Length / 2;
            float brakingDistance = BrakingDistance;
            float nextSpeedLimit = float.NaN;
            if (distToSpeedLimitPoint < brakingDistance)
            {
                // Lerp clamps t to [0, 1], so a product of 1 or more gives the full 40. Example:
                // projection 0.04 and distance 5 give t 0.2, so 16; against a limit of 30, the
                // blend below gives Lerp(16, 30, 5/20) = 19.5.
                nextSpeedLimit = Mathf.Lerp(MinSpeedLimit, MaxSpeedLimit, _nextDirProjection * distToSpeedLimitPoint);
                if (nextSpeedLimit < speedLimit)
                {
                    speedLimit = Mathf.Lerp(nextSpeedLimit, // from minimal to near
                     speedLimit,
                     distToSpeedLimitPoint / brakingDistance);
                }
            }

            // The signed speed along the heading, multiplied by 3.6 (3600/1000) before it is
            // compared with the limits.
            float HSpeed = _controlledVehicle.GetDirSpeed() * 3600 / 1000;
            _deltaSpeedLimit = speedLimit - HSpeed;
            _deltaVehicleSpeed = _lastSpeed - HSpeed;

            // Both differences contain the current speed, which cancels, so this is the limit
            // minus the speed of the previous step.
            float speedError = _deltaSpeedLimit - _deltaVehicleSpeed;

            // The throttle can only rise above the previous one by 0.05 × error × step. Example:
            // limit 30, previous speed 20 and step 0.02 allow +0.01 per step; a negative error
            // lowers the cap and can force braking.
            float maxAcceleration = _lastAcceleration + SpeedLimitAccelerationMultiplier * speedError * Time.fixedDeltaTime;
            maxAcceleration = Mathf.Clamp(maxAcceleration, -1, 1);
            acceleration = Mathf.Clamp(acceleration, -1f, maxAcceleration);

            // Below 3 (0.1 × 30) on the scaled speed, braking input is dropped to zero, so a
            // nearly stopped vehicle gets no negative throttle.
            if (HSpeed < 0.1f * 30f && acceleration < 0)
            {
                acceleration = 0;
            }

            _lastSpeed = HSpeed;
            _lastAcceleration = acceleration;
            return acceleration;
        }

        /// <summary>
        /// Returns the smallest acceleration over all obstacle reasons and stores the reason that
        /// gave it in _stopReason. 1000 stands for no limit, which is what an empty dictionary
        /// returns; on a tie the first reason met is kept.
        /// </summary>
        private float GetDistanceBasedAcceleration(Dictionary<StopReason, float> distances)
        {
            float accel = 1000;
            foreach (KeyValuePair<StopReason, float> pair in distances)
            {
                float tmpAccel = DistanceLimits[pair.Key].GetDistanceBasedAcceleration(pair.Value, _controlledVehicle);
                if (tmpAccel < accel)
                {
                    _stopReason = pair.Key;
                    accel = tmpAccel;
                }
            }
            return accel;
        }

        /// <summary>
        /// The target only moves once the vehicle is within one vehicle length of it, and then by
        /// 0.2 along the way, so on this path it advances at most 0.2 per physics step.
        /// </summary>
        private Vector3 GetDestinationPoint(float acceleration)
        {
            if (IsNearPoint(_currentTarger))
            {
                CalculateNextDirProjection();
            }
            return _currentTarger;
        }

        private Vector3 _currentTarger;
        private Vector3 _nextTarget;
        private const float DistanceToNextTarger = 0.2f;

        /// <summary>
        /// Advances the way by 0.2 and takes the new current and next targets from it. It also
        /// measures how well the heading matches the direction to the previous next target: the
        /// squared dot product of the flattened directions, which lies in [0, 1], ignores whether
        /// that target is ahead or behind, and is 0 with no way.
        /// </summary>
        private void CalculateNextDirProjection()
        {
            _nextDirProjection = 0;
            if (Way == null)
                return;
            Vector3 direction;
            direction = (ControlledVehicle.VehiclePhysics.Rigidbody.transform.rotation * Vector3.forward).normalized;

            // Computed before the targets move, so it points at the next target chosen on the
            // previous call.
            Vector3 direction1 = Math3d.XZSubtract(_nextTarget, ControlledVehicle.VehiclePhysics.Rigidbody.transform.position).normalized;
            
            Way.IncreaseTotalDistance(DistanceToNextTarger);
            _lastPos = ControlledVehicle.VehiclePhysics.Rigidbody.transform.position;
            _currentTarger = Way.GetPointWithDelta(0);
            _nextTarget = Way.GetPointWithDelta(DistanceToNextTarger);

            direction1.y = direction.y = 0;
            _nextDirProjection = Vector3.Dot(direction1, direction);
            _nextDirProjection *= _nextDirProjection;
        }
        
        public void DriveVehicle(IVehicle vehicle)
        {
            GetObstacleDistance();
            float acceleration = GetAcceleration(_obstacleDistance);
            Vector3 destination = GetDestinationPoint(acceleration);
            DriveCar(acceleration, destination);
        }

        /// <summary>
        /// HumanVehiclePhysics vehicles receive the throttle and destination as they are. Every
        /// other kind is steered here by comparing its heading with the flat direction to the
        /// destination.
        /// </summary>
        private void DriveCar(float acceleration, Vector3 destination)
        {
            if (_controlledVehicle.VehiclePhysics is HumanVehiclePhysics)
            {
                _controlledVehicle.SetAccelerationAndDestination(acceleration, destination);
            }
            else
            {
                // time based on local forward
                Vector2 dirNorm = new Vector2(_controlledVehicle.VehiclePhysics.GetDirection().x, _controlledVehicle.VehiclePhysics.GetDirection().z).normalized;
                Vector2 trueDirNorm = new Vector2(destination.x - ControlledVehicle.VehiclePhysics.Rigidbody.transform.position.x, destination.z - ControlledVehicle.VehiclePhysics.Rigidbody.transform.position.z).normalized;

                trueDirNorm.Normalize();
                // pp is the target direction turned 90 degrees, so the sign of its dot with the
                // heading tells which side the target is on. The dot of the heading with the
                // target direction is the cosine of the angle between them, flipped while
                // reversing.
                Vector2 pp = new Vector2(-trueDirNorm.y, trueDirNorm.x);
                float steerSign = Mathf.Sign(Vector2.Dot(dirNorm, pp));
                float steerHorzContribution = Vector2.Dot(dirNorm, trueDirNorm);
                float speed = _controlledVehicle.VehiclePhysics.GetDirSpeed();
                steerHorzContribution *= Mathf.Sign(speed);
                float steerMultiplier = (1 - steerHorzContribution);
                // The steer value is (1 - cos) × 10 and saturates fast: 10 degrees off gives about
                // 0.015 × 10 = 0.15, and about 26 degrees already gives full lock.
                _steerValue = Mathf.Clamp(steerSign * steerMultiplier * SteerMultiplier, -1, 1);
                checkSteer();

                // Steer is sent only when the throttle magnitude exceeds 0.03; below that no new
                // steer value is sent this step, although _steerValue and _lastSteer still change.
                if (Mathf.Abs(acceleration) > 0.03f)
                {
                    _controlledVehicle.Steer(_steerValue);
                }
                _controlledVehicle.Accelerate(acceleration);

                // The product is negative when the vehicle moves forward above the limit or
                // backward while its signed speed is below the limit. Then 10% of the rigidbody
                // velocity is removed on each step.
                if (_deltaSpeedLimit * speed < 0)
                {
                    _controlledRigidbody.velocity *= 0.9f;
                }
            }
        }

        /// <summary>
        /// Near means within one vehicle length on the XZ plane; height is ignored.
        /// </summary>
        private bool IsNearPoint(Vector3 position)
        {
            return Math3d.XZDistance(position, ControlledVehicle.VehiclePhysics.Rigidbody.transform.position) <= _controlledVehicle.VehiclePhysics.Length;
        }

        /// <summary>
        /// Limits the change in steer to 0.25 per step; for example going from -1 to 1 takes 8
        /// steps.
        /// </summary>
        private void checkSteer()
        {
            if (Mathf.Abs(_steerValue - _lastSteer) > MaxSteerDelta)
            {
                _steerValue = _lastSteer + Mathf.Sign(_steerValue - _lastSteer) * MaxSteerDelta;
            }
            _lastSteer = _steerValue;
        }
        #endregion

        #region CollisionFinding

        /// <summary>
        /// _bodyCenterPoint is a point half the vehicle length ahead at RaycastHeight, turned by
        /// the rotation that carries the transform's forward onto the physics direction.
        /// </summary>
        private void CalculateRaycastPoints()
        {
            if (_controlledVehicle == null)
            {
                return;
            }
            float halfLenght = _controlledVehicle.VehiclePhysics.Length / 2;
            int Sign = 0;

            _bodyCenterPoint = new Vector3(0, -Sign + RaycastHeight, halfLenght);
            Quaternion localRot = ControlledVehicle.VehiclePhysics.Rigidbody.transform.rotation;
            Vector3 localForward = localRot * Vector3.forward;
            Vector3 forwardDir = _controlledVehicle.VehiclePhysics.GetDirection();
            localRot = Quaternion.FromToRotation(localForward, forwardDir);
            _bodyCenterPoint = localRot * _bodyCenterPoint;

        }

        /// <summary>
        /// Reuses a child named prediction if there is one. Otherwise it builds one: a trigger box
        /// 5% larger than the vehicle, on the traffic-ghost layer, with an AITriggerCollider. Only
        /// WheelVehiclePhysicsWP7 keeps it active; for any other physics it is deactivated and the
        /// reference dropped, which turns off stage reports, obstacle distances and trigger
        /// movement.
        /// </summary>
        private void InitializePredictionObject()
        {
            IVehiclePhysics physics = _controlledVehicle.VehiclePhysics;
            Transform predictionTransform = ControlledVehicle.Transform.FindChild("prediction");
            if (predictionTransform == null)
            {
                predictionTransform = new GameObject("prediction").transform;
                predictionTransform.localPosition = Vector3.zero;
                predictionTransform.localRotation = Quaternion.identity;
                predictionTransform.gameObject.layer = Layers.LayerTrafficGhosts;
                BoxCollider boxCollider = predictionTransform.gameObject.AddComponent<BoxCollider>();
                boxCollider.isTrigger = true;
                boxCollider.size = new Vector3(physics.Width, physics.Height, physics.Length) * 1.05f;

                predictionTransform.gameObject.AddComponent<AITriggerCollider>();
                predictionTransform.parent = ControlledVehicle.Transform;
            }
            _trafficPredictionObject = predictionTransform.gameObject.GetComponent<AITriggerCollider>();
            _trafficPredictionObject.ControlledVehicle = _controlledVehicle;

            if (physics is WheelVehiclePhysicsWP7)
            {
                predictionTransform.gameObject.SetActive(true);
            }
            else
            {
                predictionTransform.gameObject.SetActive(false);
                _trafficPredictionObject = null;
            }
            _currentStage = 0;
        }

        /// <summary>
        /// Stages sit 0, 2.5 and 5 along the way ahead. Each slot holds the last report taken at
        /// that position.
        /// </summary>
        private const int StageCount = 3;
        private TrafficCollisionInfo[] _collisionInfos = new TrafficCollisionInfo[StageCount];
        private const float initialOffset = 0;
        private const float stageOffset = 2.5f;
        int _currentStage;
        /// <summary>
        /// Number of slots whose last report had at least one near vehicle.
        /// </summary>
        int _stageWithCollision; 

        /// <summary>
        /// Handles the slot the trigger filled during the last step, which is one behind
        /// _currentStage because MovePredictionObject advances the stage after placing the trigger.
        /// The old report's share of the count is removed before it is overwritten and then the new
        /// one's is added; for example a slot going from 2 vehicles to 0 lowers the count by one.
        /// </summary>
        private void UpdateStageCollisionInfo()
        {
            int lastStage = (_currentStage + StageCount - 1) % StageCount;
            if (_collisionInfos[lastStage].NearVehicleCount > 0)
            {
                _stageWithCollision--;
            }

            if (_trafficPredictionObject != null)
            {
                _collisionInfos[lastStage].NearVehicleCount = _trafficPredictionObject.NearVehicleCount;
                _collisionInfos[lastStage].TrafficLight = _trafficPredictionObject.TrafficLight;
            }

            if (_collisionInfos[lastStage].NearVehicleCount > 0)
            {
                _stageWithCollision++;
            }
        }

        /// <summary>
        /// Places the trigger at the current stage's point, raised by half the vehicle height and
        /// facing toward the point one unit further on. The rotation is skipped when those points
        /// are less than about 0.003 apart (0.00001 squared).
        /// </summary>
        private void MovePredictionObject()
        {
            if (_trafficPredictionObject == null)
                return;

            float offset = _currentStage * stageOffset;
            Vector3 Point1 = Way.GetPointWithDelta(offset);
            Vector3 Point2 = Way.GetPointWithDelta(offset + 1);
            _trafficPredictionObject.transform.position = Point1 + Vector3.up * _controlledVehicle.VehiclePhysics.Height / 2;
            if ((Point2 - Point1).sqrMagnitude > 0.00001f)
                _trafficPredictionObject.transform.rotation = Quaternion.LookRotation(Point2 - Point1, Vector3.up);
            _currentStage = (_currentStage + 1) % StageCount;

        }

        public void RemoveVehicle(IVehicle vehicle)
        {
            if (_trafficPredictionObject != null)
            {
                _trafficPredictionObject.Remove(vehicle.VehiclePhysics.Rigidbody);
            }
        }

        public enum StopReason
        {
            None,
            Player,
            Vehicle,
            Crossroad,
            WaitForWaypoint
        }

        /// <summary>
        /// Equality and hash come directly from the enum value. Instance is created on first use
        /// and reused after that.
        /// </summary>
        public class StopReasonComparer : IEqualityComparer<StopReason>
        {
            private static StopReasonComparer _instance;
            public StopReasonComparer() { }
            public static StopReasonComparer Instance
            {
                get
                {
                    return _instance ?? (_instance = new StopReasonComparer());
                }
            }

            public bool Equals(StopReason x, StopReason y)
            {
                return x == y;
            }

            public int GetHashCode(StopReason obj)
            {
                return (int)obj;
            }
        }
        #endregion
    }
}
