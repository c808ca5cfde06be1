namespace ParkingMania2.Vehicles.VehiclesPhysics
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Wheeled vehicle on ray-cast spring wheels. Each physics step every wheel casts down from
    /// its rest point; a wheel on the ground pushes the body up by its spring and damper, grips
    /// sideways up to MaxFriction and, if it is an engine wheel, drives or brakes. Steer and
    /// Accelerate only set the inputs that the next step applies. As a trailer it keeps its
    /// AttachPoint on the tractor's AttachTrailerPoint and swings behind it.
    /// </summary>
    [Serializable]
    public class WheelVehiclePhysicsWP7 : BasicVehiclePhysics
    {
        /// <summary>
        /// Below this forward speed (m/s) opposite throttle reverses instead of braking.
        /// </summary>
        private const float StopSpeed = 0.5f;
        /// <summary>
        /// Hitch correction (units in one step) that breaks a breakable trailer coupling.
        /// </summary>
        private const float BreakHitchDistance = 1f;
        /// <summary>
        /// Grip left to the wheels held by the handbrake.
        /// </summary>
        private const float HandbrakeGrip = 0.3f;

        public GameObject HeadLights;
        public GameObject RearLights;
        public GameObject StopLights;
        /// <summary>
        /// Blob shadow under the body; ResetShadow puts it back where the prefab had it.
        /// </summary>
        public GameObject Shadow;

        private Rigidbody _rigidbody;
        [SerializeField]
        private float _baseMaxSteerAngle = 35f;
        /// <summary>
        /// Degrees per second the steered wheels turn toward the steer input.
        /// </summary>
        [SerializeField]
        private float _steerSpeed = 120f;
        [SerializeField]
        private float _wheelSpringDistance = 0.3f;
        [SerializeField]
        private float _wheelSpringForce = 40000f;
        [SerializeField]
        private float _wheelSpringDamper = 4000f;
        [SerializeField]
        private float _breakingForce = 8000f;
        [SerializeField]
        private float _frictionMul = 1f;
        /// <summary>
        /// Highest sideways grip as a share of the wheel's spring force.
        /// </summary>
        [SerializeField]
        private float _maxFriction = 1.2f;

        private float _steerInput;
        private float _acceleration;
        private float _steerAngle;
        private bool _breakableHitch;
        private Vector3 _shadowLocalPosition;
        private Quaternion _shadowLocalRotation = Quaternion.identity;

        public WheelVehiclePhysicsWP7()
        {
            _handBreakeForce = 10000f;
            BreakingForceMultiplier = 1f;
        }

        public float WheelSpringDistance
        {
            get { return _wheelSpringDistance; }
            set { _wheelSpringDistance = value; }
        }

        public float WheelSpringForce
        {
            get { return _wheelSpringForce; }
            set { _wheelSpringForce = value; }
        }

        public float WheelSpringDamper
        {
            get { return _wheelSpringDamper; }
            set { _wheelSpringDamper = value; }
        }

        public float BreakingForceMultiplier { get; set; }

        public float FrictionMul
        {
            get { return _frictionMul; }
            set { _frictionMul = value; }
        }

        public float MaxFriction
        {
            get { return _maxFriction; }
            set { _maxFriction = value; }
        }

        /// <summary>
        /// When set, throttle against the direction of travel brakes until the vehicle stops and
        /// only then drives the other way.
        /// </summary>
        public override bool AutoBreaks { get; set; }

        public override float BaseMaxSteerAngle
        {
            get { return _baseMaxSteerAngle; }
            set { _baseMaxSteerAngle = value; }
        }

        public override Rigidbody Rigidbody
        {
            get
            {
                if (_rigidbody == null)
                {
                    _rigidbody = GetComponent<Rigidbody>();
                }
                return _rigidbody;
            }
        }

        /// <summary>
        /// Steer input from -1 (full left) to 1 (full right).
        /// </summary>
        public override void Steer(float steerValue)
        {
            _steerInput = Mathf.Clamp(steerValue, -1f, 1f);
        }

        /// <summary>
        /// Throttle from -1 (full reverse) to 1 (full forward).
        /// </summary>
        public override void Accelerate(float accelerateValue)
        {
            _acceleration = Mathf.Clamp(accelerateValue, -1f, 1f);
        }

        public override float GetSteer()
        {
            return _steerInput;
        }

        public override float GetAcceleration()
        {
            return _acceleration;
        }

        public override Vector3 GetSpeed()
        {
            return Rigidbody.velocity;
        }

        public void ResetShadow()
        {
            if (Shadow != null)
            {
                Shadow.transform.localPosition = _shadowLocalPosition;
                Shadow.transform.localRotation = _shadowLocalRotation;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (Shadow != null)
            {
                _shadowLocalPosition = Shadow.transform.localPosition;
                _shadowLocalRotation = Shadow.transform.localRotation;
            }
            if (Wheels != null && Wheels.Length > 0)
            {
                InitWheels();
            }
        }

        private void OnDestroy()
        {
            UnregisterMeAsTrailer();
        }

        private void FixedUpdate()
        {
            if (Rigidbody == null || Rigidbody.isKinematic)
            {
                return;
            }
            float dt = Time.fixedDeltaTime;
            _steerAngle = Mathf.MoveTowards(_steerAngle, _steerInput*BaseMaxSteerAngle, _steerSpeed*dt);

            float dirSpeed = GetDirSpeed();
            bool braking = AutoBreaks && _acceleration != 0f && Mathf.Abs(dirSpeed) > StopSpeed &&
                           Mathf.Sign(_acceleration) != Mathf.Sign(dirSpeed);
            if (StopLights != null)
            {
                StopLights.SetActive(braking || Handbrake);
            }

            if (Wheels != null)
            {
                UpdateWheels(dirSpeed, braking, dt);
            }
            if (IsAttachedAsTrailer)
            {
                FollowTractor(dt);
            }
        }

        private void UpdateWheels(float dirSpeed, bool braking, float dt)
        {
            int wheelCount = 0, engineWheelCount = 0;
            foreach (var wheel in Wheels)
            {
                wheelCount += wheel.NumberOfWheels;
                engineWheelCount += wheel.IsEngineWheel ? wheel.NumberOfWheels : 0;
            }
            bool underMaxSpeed = _acceleration*dirSpeed <= 0f || Mathf.Abs(dirSpeed) < MaxSpeed;
            Vector3 up = transform.up;

            foreach (var wheel in Wheels)
            {
                wheel.Direction = Quaternion.Euler(0f, wheel.IsSteeringWheel ? _steerAngle*wheel.SteerAngleModifier : 0f, 0f);
                Vector3 restPoint = transform.TransformPoint(wheel.localPosition);
                RaycastHit hit;
                float distance = WheelSpringDistance;
                bool grounded = Physics.Raycast(new Ray(restPoint, -up), out hit, WheelSpringDistance + wheel.Radius, Layers.LayerMaskGroundOrDefault);
                if (grounded)
                {
                    distance = Mathf.Max(0f, hit.distance - wheel.Radius);
                    float compression = 1f - distance/WheelSpringDistance;
                    float compressionSpeed = (wheel.LastDistance - distance)/dt;
                    float springForce = Mathf.Max(0f, compression*WheelSpringForce + compressionSpeed*WheelSpringDamper)*wheel.NumberOfWheels;
                    Rigidbody.AddForceAtPosition(up*springForce, restPoint);

                    Vector3 forward = transform.rotation*wheel.Direction*Vector3.forward;
                    Vector3 side = Vector3.Cross(up, forward);
                    Vector3 pointVelocity = Rigidbody.GetPointVelocity(hit.point);
                    bool handbraked = Handbrake && !wheel.IsSteeringWheel;

                    // Grip cancels the sideways slip of this wheel's share of the mass, limited
                    // by its load: past the limit the wheel drifts.
                    float share = (float) wheel.NumberOfWheels/wheelCount;
                    float grip = -Vector3.Dot(pointVelocity, side)*Rigidbody.mass*share/dt*FrictionMul;
                    float maxGrip = MaxFriction*springForce*(handbraked ? HandbrakeGrip : 1f);
                    wheel.InDrift = Mathf.Abs(grip) > maxGrip;
                    Rigidbody.AddForceAtPosition(side*Mathf.Clamp(grip, -maxGrip, maxGrip), hit.point);

                    float wheelSpeed = Vector3.Dot(pointVelocity, forward);
                    if (braking || handbraked)
                    {
                        float brake = (handbraked ? _handBreakeForce : _breakingForce*BreakingForceMultiplier*Mathf.Abs(_acceleration))*share;
                        // Never more than stops the wheel's share within this step.
                        brake = Mathf.Min(brake, Mathf.Abs(wheelSpeed)*Rigidbody.mass*share/dt);
                        Rigidbody.AddForceAtPosition(-forward*Mathf.Sign(wheelSpeed)*brake, hit.point);
                    }
                    else if (wheel.IsEngineWheel && underMaxSpeed && engineWheelCount > 0)
                    {
                        Rigidbody.AddForceAtPosition(forward*(EnginePower*_acceleration*wheel.NumberOfWheels/engineWheelCount), hit.point);
                    }
                    wheel.LastHitCollider = hit.collider;
                    wheel.LastHitPoint = hit.point;
                    wheel.LastHitNormal = hit.normal;
                }
                else
                {
                    wheel.InDrift = false;
                    wheel.LastHitCollider = null;
                }
                wheel.LastDistance = distance;

                wheel.WheelTransform.position = restPoint - up*distance;
                wheel.WheelTransform.localRotation = wheel.Direction;
                if (wheel.WheelForwardTransform != null && wheel.Radius > 0f)
                {
                    wheel.WheelForwardTransform.Rotate(dirSpeed*dt/wheel.Radius*Mathf.Rad2Deg, 0f, 0f);
                }
            }
        }

        public override void AttachToTractor(IVehiclePhysics tractor, bool keepRotation = false, bool breakable = false)
        {
            if (IsAttachedAsTrailer)
            {
                DetachFromTractor();
            }
            Quaternion rotation;
            Vector3 position;
            GetTrailerAttachedPositionAndRotation(tractor, keepRotation, out rotation, out position);
            transform.SetPositionAndRotation(position, rotation);
            Rigidbody.velocity = tractor.Rigidbody.velocity;
            Rigidbody.angularVelocity = Vector3.zero;
            _breakableHitch = breakable;
            AttachedAsTrailerTo = tractor;
            tractor.AttachedTrailer = this;
        }

        public override void DetachFromTractor()
        {
            var tractor = AttachedAsTrailerTo;
            if (tractor == null)
            {
                return;
            }
            AttachedAsTrailerTo = null;
            if (ReferenceEquals(tractor.AttachedTrailer, this))
            {
                tractor.AttachedTrailer = null;
            }
        }

        /// <summary>
        /// The pose that puts AttachPoint on the tractor's AttachTrailerPoint, facing as the
        /// tractor does unless keepRotation keeps the current facing.
        /// </summary>
        public override void GetTrailerAttachedPositionAndRotation(IVehiclePhysics tractor, bool keepRotation, out Quaternion rotation, out Vector3 position)
        {
            rotation = keepRotation ? transform.rotation : tractor.Transform.rotation;
            position = HitchPoint(tractor) - rotation*LocalAttachOffset();
        }

        /// <summary>
        /// Keeps the coupling together: the trailer turns to face the hitch from its own pivot and
        /// is moved so that the attach points meet. A breakable coupling that needs more than
        /// BreakHitchDistance of correction breaks, as a joint would.
        /// </summary>
        private void FollowTractor(float dt)
        {
            var tractor = AttachedAsTrailerTo;
            Vector3 hitch = HitchPoint(tractor);
            Vector3 attach = AttachPoint != null ? AttachPoint.position : transform.position;
            float correction = Vector3.Distance(hitch, attach);
            if (_breakableHitch && correction > BreakHitchDistance)
            {
                SendMessage("OnJointBreak", correction, SendMessageOptions.DontRequireReceiver);
                return;
            }
            Vector3 toHitch = hitch - transform.position;
            toHitch.y = 0f;
            Quaternion rotation = toHitch.sqrMagnitude > 1e-6f ? Quaternion.LookRotation(toHitch, Vector3.up) : transform.rotation;
            Vector3 position = hitch - rotation*LocalAttachOffset();
            Rigidbody.velocity = (position - transform.position)/dt;
            transform.SetPositionAndRotation(position, rotation);
        }

        private static Vector3 HitchPoint(IVehiclePhysics tractor)
        {
            return tractor.AttachTrailerPoint != null ? tractor.AttachTrailerPoint.position : tractor.Transform.position;
        }

        private Vector3 LocalAttachOffset()
        {
            return AttachPoint != null ? Quaternion.Inverse(transform.rotation)*(AttachPoint.position - transform.position) : Vector3.zero;
        }
    }
}
