/*
 * Abstract base for vehicle physics components that holds a vehicle's serialized setup: wheels,
 * attach points, body renderer and colliders, mass, speed and size. It also tracks links to a
 * tractor, a trailer and a container, and raises events when the trailer link changes or a joint
 * breaks. Subclasses supply the Rigidbody, steering and acceleration. Subclasses that support
 * attaching override the attach and detach methods, because the base versions throw. InitWheels
 * records each wheel's local position, radius and width. ResetWheelsPositions, GetLowestPoint and
 * PlaceOnGround then use those recorded values.
 */
namespace ParkingMania2.Vehicles.VehiclesPhysics
{
    using ParkingMania2.Economy.Existing;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Serialization;

    [Serializable]
    public abstract class BasicVehiclePhysics : MonoBehaviour, IVehiclePhysics, ITrailerHolder
    {
        public event Action<IVehiclePhysics> TrailerAttached;
        public event Action<IVehiclePhysics> TrailerDetached;
        public event Action<IVehiclePhysics, IVehiclePhysics> JointBroken;
        private IVehiclePhysics _attachedAsTrailerTo;
        private IVehiclePhysics _attachedTrailer;
        private IVehiclePhysics _attachedContainer;
        /// <summary>
        /// With FormerlySerializedAs, data saved under the listed names loads into these fields.
        /// Removing the attributes drops such values when assets load.
        /// </summary>
        [FormerlySerializedAs("DefaultUpgrades"), SerializeField]
        private DefaultBodyUpgrade[] _defaultUpgrades;
        [SerializeField, FormerlySerializedAs("UpgradesRoot")]
        private Transform _upgradesRoot;
        [FormerlySerializedAs("WheelsRoot"), SerializeField]
        private GameObject _wheelsRoot;
        [SerializeField, FormerlySerializedAs("Wheels")]
        private Wheel[] _wheels;
        public bool Trailer;
        [FormerlySerializedAs("AttachPoint"), SerializeField]
        private Transform _attachPoint;
        [FormerlySerializedAs("AttachTrailerPoint"), SerializeField]
        private Transform _attachTrailerPoint;
        [SerializeField, FormerlySerializedAs("AttachContainerPoint")]
        private Transform _attachContainerPoint;
        [SerializeField, FormerlySerializedAs("BodyRenderer")]
        private Renderer _bodyRenderer;
        [SerializeField, FormerlySerializedAs("BodyColliders")]
        private Collider[] _bodyColliders;
        [SerializeField, FormerlySerializedAs("Mass")]
        private float _mass = 1500f;
        /// <summary>
        /// The Range attribute only limits inspector editing to at least 1. Values set through the
        /// property setters are not clamped.
        /// </summary>
        [SerializeField, FormerlySerializedAs("MaxSpeed"), Range(1f, 3.4028235E+38f)]
        private float _maxSpeed = 13f;
        [FormerlySerializedAs("EnginePower"), Range(1f, 3.4028235E+38f), SerializeField]
        private float _enginePower = 20000f;
        protected float _handBreakeForce;
        [FormerlySerializedAs("LocalBounds"), SerializeField]
        private Bounds _localBounds;
        [FormerlySerializedAs("Length"), SerializeField]
        private float _length;
        [SerializeField, FormerlySerializedAs("Width")]
        private float _width;
        [SerializeField, FormerlySerializedAs("Height")]
        private float _height;

        /// <summary>
        /// Creates the set in the constructor, so IgnoreDamageColliders is never null, even before
        /// Awake.
        /// </summary>
        protected BasicVehiclePhysics()
        {
            this.IgnoreDamageColliders = new HashSet<Collider>();
        }

        /// <summary>
        /// Always creates a fresh "Upgrades" child and assigns it to UpgradesRoot, replacing any
        /// transform assigned in the inspector.
        /// </summary>
        protected virtual void Awake()
        {
            this.UpgradesRoot = new GameObject("Upgrades").transform;
            this.UpgradesRoot.parent = base.transform;
        }

        /// <summary>
        /// Unity calls this when a joint on this object breaks. The tractor is read first, so
        /// JointBroken can still report it even if DetachFromTractor clears the link.
        /// </summary>
        private void OnJointBreak(float breakForce)
        {
            IVehiclePhysics tractor = this.AttachedAsTrailerTo;
            this.DetachFromTractor();
            if (this.JointBroken != null)
            {
                this.JointBroken(this, tractor);
            }
        }

        public abstract void Steer(float steerValue);
        public abstract void Accelerate(float accelerateValue);
        /// <summary>
        /// The body becomes non-kinematic with no leftover linear or angular motion, so it starts
        /// at rest.
        /// </summary>
        public virtual void Activate()
        {
            this.Rigidbody.isKinematic = false;
            this.Rigidbody.velocity = Vector3.zero;
            this.Rigidbody.angularVelocity = Vector3.zero;
        }

        public virtual void Deactivate()
        {
            this.Rigidbody.isKinematic = true;
            this.Rigidbody.velocity = Vector3.zero;
            this.Rigidbody.angularVelocity = Vector3.zero;
        }

        public virtual void SetAccelerationAndDestination(float acceleration, Vector3 destination)
        {
        }

        public virtual void AttachContainer(IVehiclePhysics tractor)
        {
            throw new UnityException("Attach container not supported!");
        }

        public virtual void AttachToTractor(IVehiclePhysics tractor, bool keepRotation = false, bool breakable = false)
        {
            throw new UnityException("Attach trailer not supported!");
        }

        public abstract bool AutoBreaks { get; set; }

        public abstract float BaseMaxSteerAngle { get; set; }

        public abstract Rigidbody Rigidbody { get; }

        public virtual Bounds Bounds
        {
            get
            {
                return this.BodyRenderer.bounds;
            }
        }

        public virtual float WheelRadius
        {
            get
            {
                return this.Wheels[0].Radius;
            }
        }

        /// <summary>
        /// Moves each wheel back to the local position recorded by InitWheels, pushed down along
        /// the vehicle's own down axis by shiftValue. For example, with shiftValue 0.5 each wheel
        /// sits 0.5 units below its rest point. The method also clears rotation, drift and the last
        /// hit, and stores shiftValue as LastDistance.
        /// </summary>
        public virtual void ResetWheelsPositions(float shiftValue = 0f)
        {
            Vector3 vector = (-base.transform.up * shiftValue);
            for (int i = 0; i < this.Wheels.Length; i++)
            {
                this.Wheels[i].WheelTransform.position = base.transform.TransformPoint(this.Wheels[i].localPosition)+vector;
                // Wheel is a class, so this variable refers to the same object as Wheels[i], and
                // the Direction assignment updates that wheel.
                Wheel wheel = this.Wheels[i];
                Quaternion identity = Quaternion.identity;
                this.Wheels[i].WheelTransform.localRotation = identity;
                wheel.Direction = identity;
                this.Wheels[i].InDrift = false;
                this.Wheels[i].LastDistance = shiftValue;
                this.Wheels[i].LastHitCollider = null;
            }
        }

        /// <summary>
        /// For WheelVehiclePhysicsWP7 the wheels are first lowered by WheelSpringDistance / 1.8;
        /// for example, 0.9 gives 0.5.
        /// </summary>
        public virtual void PlaceOnGround()
        {
            float distanceShift = 0f;
            if (this is WheelVehiclePhysicsWP7)
            {
                distanceShift = ((WheelVehiclePhysicsWP7)(this)).WheelSpringDistance / 1.8f; 
            }
            this.ResetWheelsPositions(distanceShift);
            RaycastHit hit;
            // The ray starts 3 units above the pivot and is 10 units long, so it finds ground
            // layer hits up to 7 units below the pivot. Without a hit, only the wheels are reset
            // and the body does not move.
            if (Physics.Raycast(new Ray(this.transform.position + Vector3.up * 3f, Vector3.down), out hit, 10f, 1 << Layers.LayerGround))
            {
                Vector3 lowestPoint = this.GetLowestPoint();
                // Keeps the pivot's height above the lowest point. For example, with the pivot at
                // y 2, the lowest point at y 1.6 and ground at y 0, the pivot ends at y 0.4. X and
                // z are taken from the hit point.
                this.transform.position = hit.point + Vector3.up * (this.transform.position.y - lowestPoint.y);
            }
        }

        /// <summary>
        /// Only the first wheel is used: its recorded local centre is lowered by its radius in
        /// local space and converted to world space.
        /// </summary>
        public virtual Vector3 GetLowestPoint()
        {
            Vector3 vector = Wheels[0].localPosition;
            vector.y -= Wheels[0].Radius;
            vector = base.transform.TransformPoint(vector);
            return vector;
        }

        public virtual void DetachContainer()
        {
            throw new UnityException("Detach container not supported!");
        }
        public virtual void DetachFromTractor()
        {
            throw new UnityException("Detach trailer not supported!");
        }

        public virtual void GetTrailerAttachedPositionAndRotation(IVehiclePhysics tractor, bool keepRotation, out Quaternion rotation, out Vector3 position)
        {
            throw new UnityException("GetTrailerAttachedPositionAndRotation not supported!");
        }

        public virtual Vector3 GetDirection()
        {
            return base.transform.forward;
        }

        /// <summary>
        /// Signed speed along the facing direction: it is negative when reversing. For example,
        /// forward (0,0,1) with velocity (0,0,-3) gives -3.
        /// </summary>
        public virtual float GetDirSpeed()
        {
            return Vector3.Dot(base.transform.forward, this.GetSpeed());
        }

        public virtual Vector3 GetSideDirection()
        {
            return base.transform.right;
        }

        public abstract float GetAcceleration();
        public abstract float GetSteer();
        public abstract Vector3 GetSpeed();
        public virtual void InitIgnoreSelfCollisions()
        {
        }

        /// <summary>
        /// Each WheelVisual needs a MeshFilter, and each WheelTransform needs at least one child,
        /// which becomes WheelForwardTransform. The radius is half the mesh height times the world
        /// scale on y. For example, extents.y 0.35 at scale 1.2 gives 0.42. The width is the mesh
        /// size on x times the scale on x.
        /// </summary>
        public virtual void InitWheels()
        {
            for (int i = 0; i < this.Wheels.Length; i++)
            {
                this.Wheels[i].localPosition = base.transform.InverseTransformPoint(this.Wheels[i].WheelTransform.position);
                Wheel wheel = this.Wheels[i];
                Quaternion identity = Quaternion.identity;
                this.Wheels[i].WheelTransform.localRotation = identity;
                wheel.Direction = identity;
                Mesh sharedMesh = this.Wheels[i].WheelVisual.GetComponent<MeshFilter>().sharedMesh;
                this.Wheels[i].Radius = sharedMesh.bounds.extents.y;
                this.Wheels[i].Width = sharedMesh.bounds.size.x;
                Vector3 lossyScale = this.Wheels[i].WheelVisual.transform.lossyScale;
                this.Wheels[i].Radius *= lossyScale.y;
                this.Wheels[i].Width *= lossyScale.x;
                this.Wheels[i].WheelForwardTransform = this.Wheels[i].WheelTransform.GetChild(0);
            }
        }

        protected void RegisterMeAsTrailer()
        {
        }

        /// <summary>
        /// Detaches this vehicle from its tractor first, then, if it pulls a live trailer, detaches
        /// that trailer from this vehicle.
        /// </summary>
        protected void UnregisterMeAsTrailer()
        {
            this.DetachFromTractor();
            if (this.IsTractor)
            {
                this.AttachedTrailer.DetachFromTractor();
            }
        }

        public bool Enabled
        {
            get
            {
                return base.enabled;
            }
            set
            {
                base.enabled = value;
            }
        }

        /// <summary>
        /// Unity's overloaded == treats a destroyed GameObject as null, so a link to a destroyed
        /// vehicle counts as not attached.
        /// </summary>
        public bool IsAttachedAsTrailer
        {
            get
            {
                return ((this._attachedAsTrailerTo != null) && (this._attachedAsTrailerTo.GameObject != null));
            }
        }

        public IVehiclePhysics AttachedAsTrailerTo
        {
            get
            {
                return this._attachedAsTrailerTo;
            }
            set
            {
                this._attachedAsTrailerTo = value;
            }
        }

        public bool IsTractor
        {
            get
            {
                return ((this._attachedTrailer != null) && (this._attachedTrailer.GameObject != null));
            }
        }

        public IVehiclePhysics AttachedTrailer
        {
            get
            {
                return this._attachedTrailer;
            }
            set
            {
                // Assigning the current value fires nothing. The live state is captured before the
                // change, so replacing trailer A with trailer B fires TrailerDetached and then
                // TrailerAttached. Assigning a destroyed trailer fires no TrailerAttached.
                if (value != this._attachedTrailer)
                {
                    bool isTractor = this.IsTractor;
                    this._attachedTrailer = value;
                    if (isTractor && (this.TrailerDetached != null))
                    {
                        this.TrailerDetached(this);
                    }
                    if (this.IsTractor && (this.TrailerAttached != null))
                    {
                        this.TrailerAttached(this);
                    }
                }
            }
        }

        public IVehiclePhysics AttachedContainer
        {
            get
            {
                return this._attachedContainer;
            }
            set
            {
                this._attachedContainer = value;
            }
        }

        public DefaultBodyUpgrade[] DefaultUpgrades
        {
            get
            {
                return this._defaultUpgrades;
            }
            set
            {
                this._defaultUpgrades = value;
            }
        }

        public Transform UpgradesRoot
        {
            get
            {
                return this._upgradesRoot;
            }
            private set
            {
                this._upgradesRoot = value;
            }
        }

        public GameObject WheelsRoot
        {
            get
            {
                return this._wheelsRoot;
            }
            set
            {
                this._wheelsRoot = value;
            }
        }

        public Wheel[] Wheels
        {
            get
            {
                return this._wheels;
            }
            set
            {
                this._wheels = value;
            }
        }

        public float Mass
        {
            get
            {
                return this._mass;
            }
            // Writes the value into the Rigidbody as well, so the subclass's Rigidbody must exist
            // when this is set.
            set
            {
                this._mass = value;
                this.Rigidbody.mass = value;
            }
        }

        public float MaxSpeed
        {
            get
            {
                return this._maxSpeed;
            }
            set
            {
                this._maxSpeed = value;
            }
        }

        public float EnginePower
        {
            get
            {
                return this._enginePower;
            }
            set
            {
                this._enginePower = value;
            }
        }

        public Transform AttachPoint
        {
            get
            {
                return this._attachPoint;
            }
            set
            {
                this._attachPoint = value;
            }
        }

        public Transform AttachTrailerPoint
        {
            get
            {
                return this._attachTrailerPoint;
            }
            set
            {
                this._attachTrailerPoint = value;
            }
        }

        public Transform AttachContainerPoint
        {
            get
            {   

                return this._attachContainerPoint;
            }
            set
            {
                this._attachContainerPoint = value;
            }
        }

        public Renderer BodyRenderer
        {
            get
            {
                return this._bodyRenderer;
            }
            set
            {
                this._bodyRenderer = value;
            }
        }

        public Collider[] BodyColliders
        {
            get
            {
                return this._bodyColliders;
            }
            set
            {
                this._bodyColliders = value;
            }
        }

        public bool Handbrake { get; set; }

        public Transform Transform
        {
            get
            {
                return base.transform;
            }
        }

        public GameObject GameObject
        {
            get
            {
                return base.gameObject;
            }
        }

        public bool IsDestroyed
        {
            get
            {
                return (this.GameObject == null);
            }
        }

        public Bounds LocalBounds
        {
            get
            {
                return this._localBounds;
            }
            set
            {
                this._localBounds = value;
            }
        }

        public float Length
        {
            get
            {
                return this._length;
            }
            set
            {
                this._length = value;
            }
        }

        /// <summary>
        /// Adds lengths down the chain of trailers. For example, a 6 unit tractor pulling an 8 unit
        /// trailer that pulls a 5 unit trailer gives 19. A plain null check is used, so the chain
        /// is followed even where IsTractor would report false.
        /// </summary>
        public float LengthWithTrailers
        {
            get
            {
                float num = this.Length;
                if (this.AttachedTrailer != null)
                {
                    num += this.AttachedTrailer.LengthWithTrailers;
                }
                return num;
            }
        }

        public float Width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }

        public float Height
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
            }
        }

        public HashSet<Collider> IgnoreDamageColliders { get; private set; }

        /// <summary>
        /// Unity serializes only the public fields. The auto-properties are not saved, so Radius,
        /// Width, localPosition and WheelForwardTransform must be filled by InitWheels at runtime.
        /// </summary>
        [Serializable]
        public class Wheel
        {
            public Transform WheelTransform;
            public Renderer WheelVisual;
            public int NumberOfWheels = 1;
            public bool IsEngineWheel;
            public bool IsSteeringWheel;
            public float SteerAngleModifier = 1f;

            public virtual float Width { get; set; }

            public virtual float Radius { get; set; }

            public virtual Vector3 localPosition { get; set; }

            public virtual Collider LastHitCollider { get; set; }

            public virtual Vector3 LastHitPoint { get; set; }

            public virtual Vector3 LastHitNormal { get; set; }

            public virtual bool InDrift { get; set; }

            public virtual float LastDistance { get; set; }

            public virtual Transform WheelForwardTransform { get; set; }

            public virtual Quaternion Direction { get; set; }
        }

        /// <summary>
        /// Pairs an upgrade object with its UpgradeType, for the DefaultUpgrades list edited in the
        /// inspector.
        /// </summary>
        [Serializable]
        public class DefaultBodyUpgrade
        {
            public GameObject Upgrade;
            public UpgradeType UpgradeType;
        }
    }
}
