/*
 * Simulates cargo carried on a CargoPlatform. Attach records the cargo's spot in platform space,
 * and each physics step on a vehicle platform pushes it back toward that spot. If the cargo leaves
 * the platform area, breakable cargo loses a life and drops, while other cargo is snapped back. A
 * fast fall teleports the cargo to the nearest navigation waypoint, and breakable cargo is broken
 * first. The position is broadcast through PositionChanged at a throttled rate, and Dropped,
 * Broken and Undropped report state changes together with the platform.
 */
using System;
using System.Collections;
using ParkingMania2.Engine;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Navigation;
using ParkingMania2.UGUI.World;
using UnityEngine;

namespace ParkingMania2.Vehicles
{
    public class Cargo : MonoBehaviour
    {
        public event Action<Vector3g, float> PositionChanged;
        public event Action<Cargo, CargoPlatform> Dropped;
        public event Action<Cargo, CargoPlatform> Broken;
        public event Action<Cargo, CargoPlatform> Undropped;

        /// <summary>
        /// Both the tolerance past the platform's edges and the displacement at which the pull
        /// reaches full strength.
        /// </summary>
        private const float BreakRadius = 1.0f;

        public float Radius { get { return Mathf.Max(Length, Width); } }

        public float Length;
        public float Width;
        public float Height;
        public Vector3 Shift;

        /// <summary>
        /// Cargo counts as broken once this reaches zero.
        /// </summary>
        public int Lives = 1;

        public bool IsAttached { get { return _attached; } }

        public bool IsDropped { get; private set; }

        public bool IsBroken { get { return Lives == 0; } }

        public Transform CachedTransform { get { return _cachedTransform != null ? _cachedTransform : (_cachedTransform = transform); } }

        public UI_WorldObjectLabel LabelPrefab;

        public Rigidbody CachedRigidbody
        {
            get
            {
                // Checks this object, then its children; the search repeats on every access until
                // a Rigidbody is found.
                if (_cachedRigidbody == null) _cachedRigidbody = GetComponent<Rigidbody>();
                if (_cachedRigidbody == null) _cachedRigidbody = GetComponentInChildren<Rigidbody>();
                return _cachedRigidbody;
            }
        }

        /// <summary>
        /// Includes inactive children and is cached on first access.
        /// </summary>
        public Collider[] CachedColliders { get { return _cachedColliders ?? (_cachedColliders = GetComponentsInChildren<Collider>(true)); } }

        /// <summary>
        /// The cargo's position in platform local space, taken at Attach; it is the target of the
        /// pull force.
        /// </summary>
        private Vector3 _attachedPosition;
        private float _force;
        private bool _breakable;
        private bool _attached;

        private CargoPlatform _platform;
        /// <summary>
        /// The starting lives, used as 100% when the label shows the remaining lives.
        /// </summary>
        private float _startLives;

        private UI_WorldObjectLabel _label;

        private Coroutine _labelCoroutine;

        /// <summary>
        /// The last broadcast position and time, used by UpdatePosition to throttle broadcasts.
        /// </summary>
        private Vector3 _lastPosition;
        private float _lastPositionTime;

        [HideInInspector]
        public Transform OriginalParent;

        private Transform _cachedTransform;
        private Rigidbody _cachedRigidbody;
        private Collider[] _cachedColliders;
        private int _layer;

        void Awake()
        {
            _layer = gameObject.layer;

            _startLives = Lives;

            if (LabelPrefab != null)
            {
                // The label is parented to the cargo and stays hidden until ShowLives.
                _label = Instantiate(LabelPrefab);
                _label.transform.SetParent(transform, false);
                _label.Hide();
            }
        }

        void OnDestroy()
        {
            if (_label != null) _label.Hide();
            if (_platform != null) _platform.RemoveCargo(this, false);
        }

        void FixedUpdate()
        {
            // Kinematic cargo skips everything, including the position broadcast.
            if (CachedRigidbody.isKinematic) return;

            // The fall check covers free cargo and attached unbreakable cargo; attached breakable
            // cargo is handled by the platform bounds check below.
            if (!_attached || !_breakable)
            {
                var v = CachedRigidbody.velocity;

                // A downward speed above 10 units per second counts as a fall. Breakable cargo
                // that still has lives loses all of them and raises Broken, and then the cargo is
                // restored to a waypoint.
                if (v.y < -10.0f)
                {
                    if (_breakable)
                    {
                        if (Lives > 0)
                        {
                            Lives = 0;

                            if (Lives == 0 && Broken != null) Broken(this, _platform);
                        }
                    }
                    Restore();
                }
            }

            // broadcast position
            UpdatePosition();

            // The bounds check and the pull apply only to cargo that is attached, not dropped, and
            // on a vehicle platform.
            if (_platform == null || IsDropped || !IsAttached || _platform != null && !_platform.IsVehiclePlatform) return;

            // The Shift point of the cargo, expressed in platform space.
            var localPos = _platform.CachedTransform.InverseTransformPoint(CachedTransform.TransformPoint(Shift));

            var localPoint = localPos;

            // check if we are in platform
            var platformHeightDepth = _platform.Shift.x - localPoint.x;
            var platformWidthDepth = _platform.Shift.z - localPoint.z;
            var platformCargoHeightDepth = _platform.Shift.y - localPoint.y;

            platformCargoHeightDepth = Mathf.Abs(platformCargoHeightDepth) - Height - 10.0f;
            // Local x is compared against half the platform width and z against half the length,
            // each with BreakRadius of slack; vertically, Height plus 10 is allowed. For example,
            // with a width of 2, Shift.x of 0 and local x of 2.5, |0 − 2.5| − 1 − 1 = 0.5 > 0, so
            // the cargo is outside.
            platformHeightDepth = Mathf.Abs(platformHeightDepth) - _platform.Width * 0.5f - BreakRadius;
            platformWidthDepth = Mathf.Abs(platformWidthDepth) - _platform.Length * 0.5f - BreakRadius;

            if (platformHeightDepth > 0.0f || platformWidthDepth > 0.0f || platformCargoHeightDepth > 0.0f)
            {
                if (_breakable)
                {
                    // Drop raises Broken if this used up the last life.
                    Lives -= 1;
                    Drop();
                    return;
                }
                else
                {
                    // Unbreakable cargo is teleported back to its attached spot and still gets the
                    // pull below.
                    CachedTransform.position = _platform.CachedTransform.TransformPoint(_attachedPosition);
                }
            }

            var dir = _attachedPosition - _platform.CachedTransform.InverseTransformPoint(CachedTransform.position);

            var distToDir = dir.normalized;

            var dist = dir.magnitude;

            // The force grows linearly with displacement up to BreakRadius; for example, 0.5 units
            // away gives half force. Multiplying by mass keeps the acceleration independent of the
            // cargo's weight.
            var forceScale = Mathf.Clamp01(dist / BreakRadius);

            // Converts the platform-space direction to world space through the cargo's parent, so
            // this step needs the cargo to have a parent.
            var ndir = CachedTransform.parent.TransformDirection(distToDir);

            CachedRigidbody.AddForce(ndir * forceScale * _force * CachedRigidbody.mass);
        }

        void Drop()
        {
            IsDropped = true;

            // Negative lives are raised to 0.
            Lives = Mathf.Clamp(Lives, 0, int.MaxValue);

            // The lives label is shown only when something listens to Broken.
            if (Broken != null) ShowLives();

            Remove(true);

            if (Lives == 0 && Broken != null) Broken(this, _platform);
        }

        void ShowLives()
        {
            if (_label == null) return;

            if (_labelCoroutine != null) StopCoroutine(_labelCoroutine);

            _labelCoroutine = StartCoroutine(ShowLivesCoroutine());
        }

        IEnumerator ShowLivesCoroutine()
        {
            if (_label == null) yield break;

            _label.Show(Vector3.up * BreakRadius);

            // The percentage of the starting lives, truncated; for example, 1 of 3 lives shows
            // 33%, and the colour runs from red at 0 to green at full.
            var lives = (int)(((float)Lives / _startLives) * 100);

            _label.Label.text = lives + "%";
            _label.Label.color = Color.Lerp(Color.red, Color.green, (float)Lives / _startLives);

            // ShowLives stops any earlier run first, so an older timer cannot hide a newer display
            // early.
            yield return new WaitForSeconds(2.0f);

            _label.Hide();

            _labelCoroutine = null;
        }

        public void Remove(bool keepVelocity = false)
        {
            // Does nothing unless the cargo is attached; it forces a final position broadcast
            // before the platform lets go.
            if (IsAttached)
            {
                UpdatePosition(true);

                if (_platform != null) _platform.RemoveCargo(this, keepVelocity);

                if (Dropped != null) Dropped(this, _platform);
            }
        }

        public void Restore()
        {
            var navigationSystem = GameEngine.Instance.NavigationSystem as NavigationSystem;
            // Does nothing unless the engine's navigation system is a NavigationSystem.
            if (navigationSystem == null) return;

            var pos = navigationSystem.GetNearestWaypoint(transform.position);

            // The cargo is placed 0.2 above the waypoint, upright, with all motion cleared.
            CachedTransform.position = pos + Vector3.up * 0.2f;
            CachedTransform.rotation = Quaternion.identity;
            CachedRigidbody.velocity = Vector3.zero;
            CachedRigidbody.angularVelocity = Vector3.zero;
        }

        public void UpdatePosition(bool force = false)
        {
            var pos = CachedTransform.position;
            var y = CachedTransform.rotation.eulerAngles.y;
            var distSq = (pos - _lastPosition).magnitude;
            var timeDiff = Time.unscaledTime - _lastPositionTime;
            // A broadcast fires when the distance moved times the seconds since the last broadcast
            // exceeds 0.25. For example, 0.5 units after 0.6 s gives 0.3 and fires, while 0.1
            // units after 1 s does not; force bypasses the check.
            if (force || distSq * timeDiff > 0.25f)
            {
                _lastPositionTime = Time.unscaledTime;

                _lastPosition = pos;

                if (PositionChanged != null) PositionChanged(new Vector3g(pos.x, pos.y, pos.z), y);
            }
        }

        public void Attach(bool breakable, float force, CargoPlatform platform)
        {
            // Runs before _platform is replaced, so Undropped reports the previous platform.
            Undrop();

            // platform is used here before any null check, so it must not be null.
            _attachedPosition = platform.CachedTransform.InverseTransformPoint(CachedTransform.position);

            _breakable = breakable;

            _force = force;

            _attached = true;

            _platform = platform;

            if (_platform != null && _platform.Vehicle != null && _platform.Vehicle.VehiclePhysics.IgnoreDamageColliders != null)
            {
                // Every collider of the cargo, inactive ones included, goes into the vehicle's
                // IgnoreDamageColliders; Detach removes the same ones.
                for (int i = 0, to = CachedColliders.Length; i < to; i++) _platform.Vehicle.VehiclePhysics.IgnoreDamageColliders.Add(CachedColliders[i]);
            }
        }

        public void Detach()
        {
            // This has to happen before _platform is cleared below.
            if (_platform != null && _platform.Vehicle != null && _platform.Vehicle.VehiclePhysics.IgnoreDamageColliders != null)
            {
                for (int i = 0, to = CachedColliders.Length; i < to; i++) _platform.Vehicle.VehiclePhysics.IgnoreDamageColliders.Remove(CachedColliders[i]);
            }

            _attachedPosition = Vector3.zero;
            _force = 0;

            _breakable = false;

            _attached = false;

            _platform = null;
        }

        public void Undrop()
        {
            var oldDropped = IsDropped;
            IsDropped = false;
            // Undropped fires only when the cargo actually was dropped.
            if (oldDropped && Undropped != null) Undropped(this, _platform);
        }
    }
}
