/*
 * Drives a follow camera for the player's vehicle from LateUpdate, placing and aiming it each
 * frame according to the selected camera type and the 2D/3D mode. SetTargetVehicleObjectGameView
 * supplies the target, whose rigidbody and local bounds are cached; the per-frame updaters read
 * that body's pose and velocity, raycast behind it to pull the camera in front of obstacles, and
 * keep smoothed radius, direction and speed values in fields that carry over between frames.
 * Collision shakes, the return after unpausing and the rise at mission finish run as UniRx
 * coroutines that write shared fields, which the per-frame code then reads. ResetCurrentCamera
 * cancels those coroutines and restores defaults, and runs whenever the type or mode changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Engine;
using ParkingMania2.Vehicles;
using UniRx;

namespace ParkingMania2
{
    /// <summary>
    /// Singleton component that survives scene loads; every member relies on the Camera cached from
    /// the same GameObject in Awake.
    /// </summary>
    public class CameraMovement : MonoBehaviour
    {
        /// <summary>
        /// Lower bound of the inspector range for the default back distance.
        /// </summary>
        private const float _backOffsetMin = 1f;

        /// <summary>
        /// Upper bound for the default back distance, and the upper clamp applied by the Radius
        /// setter.
        /// </summary>
        private const float _backOffsetMax = 100f;

        /// <summary>
        /// Height limits, used both by the inspector range and by the Height setter's clamp.
        /// </summary>
        private const float HeightMin = 10f;

        private const float HeightMax = 400f;

        /// <summary>
        /// Orthographic size written to the camera on every reset.
        /// </summary>
        private const float OthroSize = 10f;

        /// <summary>
        /// Near clip planes: NearOrtho is chosen when 2D mode is requested, Near otherwise.
        /// </summary>
        private const float NearOrtho = 1f;

        private const float Near = 1f;

        /// <summary>
        /// Far clip plane applied on reset and at mission start.
        /// </summary>
        private const float Far = 70f;

        private const float LoweringTime = 1.5f;

        private const float LoweringHeight = 0f;

        /// <summary>
        /// 2D mode flag set by ChangeCameraMode; the Unity camera itself stays perspective, and 2D
        /// is produced by placing the camera above the car, looking down and varying the field of
        /// view.
        /// </summary>
        private bool _isOrtho;

        private float _radius;

        private float _height;

        private static CameraMovement _instance;

        /// <summary>
        /// Added to Height when positioning; in 3D it grows with _dampedSpeedMagnitude up to 7, in
        /// 2D it is held at 0.
        /// </summary>
        private float _heightOffset;

        /// <summary>
        /// Added to AngleXZ when positioning; zeroed on reset and at mission start.
        /// </summary>
        private float _angleOffset;

        /// <summary>
        /// Extra look-ahead added to LookDistance in free-move mode.
        /// </summary>
        private float _lookDistanceOffset;

        private Camera _cachedCamera;

        /// <summary>
        /// The tracked vehicle, its rigidbody and its bounds measured in its own space; size.z is
        /// used as the car length and size.y as its height in the offset maths.
        /// </summary>
        private Vehicle _trackingVehicle;

        private Rigidbody _trackingObject;

        private Bounds _trackingObjectBounds;

        /// <summary>
        /// Free-move radius and height saved when leaving FreeMove and restored on reset when
        /// FreeMove is selected again.
        /// </summary>
        private float _freeRadius;

        private float _freeHeightCamera;

        /// <summary>
        /// Yaw accumulated from horizontal mouse drags in debug mode, one degree per 10 pixels.
        /// </summary>
        private float _currentCustomYAngle;

        /// <summary>
        /// Mouse position from the previous drag frame; null between drags, so the first frame of a
        /// drag adds nothing.
        /// </summary>
        private Vector3? _prevMousePosition;

        /// <summary>
        /// Signed speed estimate with spring-like decay, clamped to ±7 times
        /// _lastTrailerMultiplier; drives the 3D height offset, the 2D zoom and part of the
        /// look-ahead.
        /// </summary>
        private float _dampedSpeedMagnitude;

        /// <summary>
        /// Signed value integrated from forward speed and clamped to ±_lastTrailerMultiplier;
        /// positive pushes the look target ahead of the car, negative behind it.
        /// </summary>
        private float _shift;

        /// <summary>
        /// SmoothDamp velocity state for Radius, kept between frames.
        /// </summary>
        private float _radiusDampVelocity;

        /// <summary>
        /// Horizontal car forward, smoothed with SmoothDamp over _carFwdDampTime; the orbit and
        /// look target are built from it so quick turns do not whip the camera.
        /// </summary>
        private Vector3 _dampedCarFwd;

        private Vector3 _dampedCarFwdVelocity;

        private const float speedStart = 0f;

        /// <summary>
        /// Forward speed at which the back shift reaches _fullSpeedBackShift; SmoothFinish also
        /// uses it as the rise height.
        /// </summary>
        private const float speedEnd = 15f;

        private const float camOffsetStart = 0f;

        /// <summary>
        /// Reused buffer for RaycastNonAlloc; a single ray reports at most 50 hits, and any beyond
        /// that are dropped.
        /// </summary>
        private RaycastHit[] hits = new RaycastHit[50];

        /// <summary>
        /// Scratch holder for the hit chosen in GetClosestHit.
        /// </summary>
        private RaycastHit hit;

        /// <summary>
        /// Scales shake force over normalized time 0..1.
        /// </summary>
        public AnimationCurve ShakeCurve;

        /// <summary>
        /// Maps normalized time to the blend factor used by the return after unpausing.
        /// </summary>
        public AnimationCurve SmoothLerpCurve;

        /// <summary>
        /// Handles of running shake, return and finish coroutines; completed ones remove
        /// themselves, and ResetCurrentCamera disposes the rest.
        /// </summary>
        private List<System.IDisposable> _shakeDisposables = new List<System.IDisposable>();

        /// <summary>
        /// Sum of this frame's shake contributions; the ShiftingTrackPoint update adds it to the
        /// position and then zeroes it.
        /// </summary>
        private Vector3 _shakeTransformOffset = Vector3.zero;

        private Vector3? _smoothStartPosition;

        private Quaternion? _smoothStartRotation;

        /// <summary>
        /// Blend factor from the saved pose (0) to the freshly computed pose (1); it only has
        /// effect while _smoothStartPosition or _smoothStartRotation is set.
        /// </summary>
        private float? _smoothReturnFactor = new float?(1f);

        /// <summary>
        /// Pose written by SmoothFinish; LateUpdate applies it while the game is not playing.
        /// </summary>
        private Vector3? _smoothFinishOffset;

        private Quaternion? _smoothFinishRotation;

        [SerializeField]
        [Range(_backOffsetMin, _backOffsetMax)]
        private float _backOffsetDefault = 10.5f;

        [SerializeField]
        [Range(HeightMin, HeightMax)]
        private float _heightDefault = 13.5f;

        public float LookDistance = 2f;

        /// <summary>
        /// Yaw of the camera around the car, measured from the car's forward direction; 180 places
        /// the camera directly behind.
        /// </summary>
        private float _angleXZ = 180f;

        /// <summary>
        /// Look-ahead multiplier on the car length while _shift is non-negative; a negative shift
        /// uses 0.4 instead.
        /// </summary>
        [SerializeField]
        [Range(0.1f, 2f)]
        private float _fwdLookDistCoef = 1f;

        public EnumCameraType CameraType = EnumCameraType.ShiftingTrackPoint;

        private float _freeMoveAngleXZ = 180f;

        [SerializeField]
        private float _carFwdDampTime = 0.7f;

        /// <summary>
        /// Extra back distance reached at speedEnd forward speed.
        /// </summary>
        [Range(0f, 10f)]
        [SerializeField]
        private float _fullSpeedBackShift = 7f;

        /// <summary>
        /// Smoothed trailer factor in 0..1 that narrows the clamps on _shift and
        /// _dampedSpeedMagnitude for long vehicles.
        /// </summary>
        private float _lastTrailerMultiplier = 1f;

        [Range(0f, 1f)]
        public float ShakeForceMult = 1f;

        /// <summary>
        /// Wraps any value into [0, 360): -45 becomes 315 and 370 becomes 10.
        /// </summary>
        public float AngleXZ
        {
            get
            {
                return this._angleXZ;
            }
            set
            {
                this._angleXZ = Mathf.Repeat(value, 360f);
            }
        }

        /// <summary>
        /// Clamped to 1..100, so a computed radius of 0 in 2D ends up as 1.
        /// </summary>
        public float Radius
        {
            get
            {
                return this._radius;
            }
            set
            {
                this._radius = Mathf.Clamp(value, 1f, _backOffsetMax);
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
                this._height = Mathf.Clamp(value, HeightMin, HeightMax);
            }
        }

        /// <summary>
        /// Field of view clamped to 20..40; the 2D speed zoom, which heads toward 10, is stopped at
        /// 20 here.
        /// </summary>
        public float ZoomCamera
        {
            get
            {
                return this._cachedCamera.fieldOfView;
            }
            set
            {
                this._cachedCamera.fieldOfView = Mathf.Clamp(value, 20, 40);
            }
        }

        /// <summary>
        /// Reports the Unity camera's own projection flag, which is separate from the IsIn2DMode
        /// flag.
        /// </summary>
        public bool IsOrthographic
        {
            get
            {
                return this._cachedCamera.orthographic;
            }
        }

        public bool IsIn2DMode
        {
            get
            {
                return this._isOrtho;
            }
        }

        public Camera Camera
        {
            get
            {
                return _cachedCamera;
            }
        }

        /// <summary>
        /// Falls back to a scene search when no instance has registered itself yet or it was
        /// destroyed.
        /// </summary>
        public static CameraMovement Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<CameraMovement>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Registers the singleton, caches the camera and seeds the saved free-move values with the
        /// defaults, so the first switch to FreeMove starts from them.
        /// </summary>
        private void Awake()
        {
            _instance = this;
            this._cachedCamera = GetComponent<Camera>();
            DontDestroyOnLoad(_instance);

            this._freeHeightCamera = this._heightDefault;
            this._freeRadius = this._backOffsetDefault;
        }

        /// <summary>
        /// Seeds the smoothed forward from the current target (or world forward if none), flattened
        /// to the ground plane, then subscribes to status and settings events and applies the
        /// current settings immediately.
        /// </summary>
        private void OnEnable()
        {
            this._cachedCamera.enabled = true;
            this._dampedCarFwd = this._trackingObject
                ? this._trackingObject.transform.forward
                : Vector3.forward;
            this._dampedCarFwd.y = 0;
            this._dampedCarFwd.Normalize();
            GameInfo.GameStatusChanged +=
                this.OnGameStatusChanged;
            PlayerManager.Settings.CameraSettings.CameraModeChanged +=
                this.ChangeCameraMode;
            PlayerManager.Settings.CameraSettings.CameraTypeChanged +=
                this.ChangeCameraType;
            // The type is applied first because ChangeCameraMode resets using CameraType and then
            // snaps the tracking pose.
            this.ChangeCameraType(PlayerManager.Settings.CameraSettings.CameraType);
            this.ChangeCameraMode(PlayerManager.Settings.CameraSettings.CameraMode);
        }

        /// <summary>
        /// Removes the same handlers added in OnEnable so a disabled camera receives no settings or
        /// status callbacks.
        /// </summary>
        private void OnDisable()
        {
            this._cachedCamera.enabled = false;

            GameInfo.GameStatusChanged -=
                this.OnGameStatusChanged;
            PlayerManager.Settings.CameraSettings.CameraModeChanged -=
                this.ChangeCameraMode;
            PlayerManager.Settings.CameraSettings.CameraTypeChanged -=
                this.ChangeCameraType;
        }

        private void OnDestroy()
        {
            // Clears the static reference so Instance searches the scene again.
            _instance = null;
        }

        /// <summary>
        /// Runs after vehicles have moved this frame; camera types other than FreeMove and
        /// ShiftingTrackPoint get no per-frame update here.
        /// </summary>
        private void LateUpdate()
        {
            if (!GameInfo.IsPlaying)
            {
                // While not playing, only the mission-finish animation pose is applied, if one is
                // active.
                if (this._smoothFinishOffset.HasValue)
                {
                    this.transform.position = this._smoothFinishOffset.Value;
                }
                if (this._smoothFinishRotation.HasValue)
                {
                    this.transform.rotation = this._smoothFinishRotation.Value;
                }
                return;
            }

            if (HelperFunctions.IsDebugMode)
            {
                if (Input.GetMouseButton(0))
                {
                    if (this._prevMousePosition.HasValue)
                    {
                        // Example: dragging 50 pixels to the right adds 5 degrees.
                        this._currentCustomYAngle += (Input.mousePosition - this._prevMousePosition.Value).x / 10f;
                    }
                    this._prevMousePosition = Input.mousePosition;
                }
                else if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))
                {
                    // Cleared on press and release so a stale position from an earlier drag is
                    // never used as the delta base.
                    this._prevMousePosition = null;
                }
            }
            switch (this.CameraType)
            {
                case EnumCameraType.FreeMove:
                    UpdateFreeMoveCamera(Time.smoothDeltaTime);
                    break;
                case EnumCameraType.ShiftingTrackPoint:
                    UpdateShiftingTrackPointCamera(Time.smoothDeltaTime, true);
                    break;
            }
        }

        /// <summary>
        /// Saves free-move values, resets, and snaps the tracking pose with smooth off (zeroing
        /// shift and damped speed) so the mission starts without any easing from an earlier pose.
        /// </summary>
        public void BeginAnimatingMissionStart()
        {
            SaveFreeMoveCameraParameters();
            ResetCurrentCamera();
            this._cachedCamera.farClipPlane = Far;
            UpdateShiftingTrackPointCamera(0, false);
            this._heightOffset = 0;
            this._angleOffset = 0;
        }

        /// <summary>
        /// Orbits at AngleXZ around the car's unsmoothed forward, then aims at a point along that
        /// forward scaled by how far the camera sits behind the car.
        /// </summary>
        private void UpdateFreeMoveCamera(float deltaTime)
        {
            if (this._trackingObject == null)
            {
                return;
            }
            Vector3 carFwdDirection = this._trackingObject.transform.forward;
            this.transform.position = CalculateCameraPosition(
                carFwdDirection,
                this.Height + this._heightOffset,
                this.Radius,
                this.AngleXZ + this._angleOffset);
            Vector3 cameraToCarDir =
                (this._trackingObject.transform.position -
                 this.transform.position);
            // About +1 when the camera is straight behind the car, so it looks ahead of it;
            // negative when the camera is in front, so it looks behind the car.
            float backRadiusDotClamped = Vector3.Dot(
                cameraToCarDir.normalized,
                carFwdDirection.normalized
            );

            this.transform.LookAt(
               this._trackingObject.transform.position +
               backRadiusDotClamped * carFwdDirection * (this.LookDistance + this._lookDistanceOffset));
            float newRadius;
            this.AvoidObstacles(
                out newRadius);
        }


        /// <summary>
        /// With smooth false every smoothed value snaps to its target; BeginAnimatingMissionStart
        /// and ChangeCameraMode use this with a zero time step to place the camera at once.
        /// </summary>
        private void UpdateShiftingTrackPointCamera(float deltaTime, bool smooth)
        {
            if (this._trackingObject == null)
            {
                return;
            }

            // Signed forward speed in world units per second; negative while reversing.
            float carSpeedDot = Vector3.Dot(this._trackingObject.transform.forward, this._trackingObject.velocity);
            float carSpeedDampTime = 0.16f;

            if (carSpeedDot < 0)
            {
                // Reversing doubles how fast _shift and _dampedSpeedMagnitude build up.
                carSpeedDampTime *= 2f;
            }

            // Example: a total length of 3.5 gives 1, 7 gives 0.125, and anything shorter than 3.5
            // is clamped to 1.
            float dampMultiplier =
                    this._trackingVehicle != null
                ? Mathf.Clamp01(Mathf.Pow(3.5f / this._trackingVehicle.VehiclePhysics.LengthWithTrailers, 3)
                )
                : 1;
            // Approaches the target at a rate of one per second: each frame closes deltaTime of
            // the remaining gap, about 1.7 percent at 60 fps.
            this._lastTrailerMultiplier +=
                    (dampMultiplier - this._lastTrailerMultiplier)
                * 1f
                * deltaTime;
            if (!smooth)
            {
                this._shift = 0f;
            }
            else
            {
                // Example: at 10 forward the shift grows by 1.6 per second, reaching the clamp of
                // 1 in about 0.6 seconds for a short car.
                this._shift +=
                        carSpeedDot
                    * carSpeedDampTime
                    * deltaTime;
                this._shift = Mathf.Clamp(
                        this._shift,
                        -1f * this._lastTrailerMultiplier,
                        1f * this._lastTrailerMultiplier);
            }

            Vector3 carFwd = this._trackingObject.transform.forward;
            // Flattened so pitch and roll of the car do not tilt the orbit.
            carFwd.y = 0f;
            carFwd.Normalize();

            if (!smooth)
            {
                this._dampedCarFwd = carFwd;
            }
            else if (deltaTime != 0)
            {
                this._dampedCarFwd = Vector3.SmoothDamp(this._dampedCarFwd, carFwd, ref this._dampedCarFwdVelocity, this._carFwdDampTime, float.MaxValue, deltaTime);
            }

            float cameraRadius = 0f;
            bool avoidingObstacles = false;
            // In 2D no obstacle rays are cast, so the radius always comes from the speed-based
            // branch.
            if (!IsIn2DMode)
            {
                avoidingObstacles = this.AvoidObstacles(out cameraRadius);
            }

            float newRadius;
            if (avoidingObstacles)
            {
                newRadius = cameraRadius;
            }
            else
            {
                float fullSpeedBackShift = this._fullSpeedBackShift;
                float k = fullSpeedBackShift / speedEnd;
                float backShiftOffset = 0 - k * 0;

                float carSpeedDotShifted = k * carSpeedDot + backShiftOffset;

                carSpeedDotShifted = Mathf.Clamp(carSpeedDotShifted, 0, fullSpeedBackShift);

                float speed = speedEnd;
                // Reversing clamps to 0, so the camera only backs off when moving forward.
                float carSpeedDotClamped = Mathf.Clamp(carSpeedDot, 0f, speed);

                // Eases from 0 when standing to _fullSpeedBackShift at 15 forward; in 3D the
                // default 10.5 becomes 17.5 at full speed.
                float backShift = Interpolate.EaseInOutQuad(0f, fullSpeedBackShift, carSpeedDotClamped, speed);
                newRadius = (!IsIn2DMode ? this._backOffsetDefault : 0) + backShift;
            }
            if (!smooth)
            {
                Radius = newRadius;
            }
            else if (deltaTime != 0)
            {
                // Smooth time of 0.4 seconds toward the new radius; obstacle pulls therefore ease
                // in rather than jump.
                Radius = Mathf.SmoothDamp(Radius, newRadius, ref this._radiusDampVelocity, 0.4f, float.MaxValue, deltaTime);
            }
            float camOffset = this._shift < 0f ? 0.4f : this._fwdLookDistCoef;

            // In 2D the extra 180 degrees turns the default yaw of 180 into a full turn, so the
            // offset points along the car's forward, and CalculateCameraPosition lifts the camera
            // 20 more.
            Vector3 cameraPosition = CalculateCameraPosition(
                this._dampedCarFwd,
                this.Height + this._heightOffset,
                this.Radius,
                this.AngleXZ + this._angleOffset + (!IsIn2DMode ? 0 : 180),
                smooth);

            // 2D only: moves the camera ahead by length times look coefficient times shift, never
            // more than Radius behind; a 4-unit car at shift 1 ends up 2 units further ahead after
            // the halving.
            Vector3 shiftOffset = !IsIn2DMode
                ? Vector3.zero
                : (this._dampedCarFwd * Mathf.Clamp(this._trackingObjectBounds.size.z * camOffset * this._shift, -Radius, float.MaxValue));

            cameraPosition +=
                    shiftOffset
                * 0.5f;

            transform.position = cameraPosition + this._shakeTransformOffset;
            // Cleared after use so each Shake step contributes to exactly one frame.
            this._shakeTransformOffset = Vector3.zero;
            if (!smooth)
            {
                this._dampedSpeedMagnitude = 0;
            }
            else
            {
                // Grows with forward speed and decays by 0.7 times the square root of its size,
                // with the step capped at 1/60 s; at a steady 10 forward it settles near 5.2,
                // where 1.6 equals 0.7 times the square root of 5.2.
                this._dampedSpeedMagnitude +=
                   ((carSpeedDot * carSpeedDampTime -
                    System.Math.Sign(this._dampedSpeedMagnitude) * Mathf.Sqrt(Mathf.Abs(this._dampedSpeedMagnitude)) * 0.7f)
                    * Mathf.Clamp(deltaTime, 0, 0.01666f));

                this._dampedSpeedMagnitude = Mathf.Clamp(
                        this._dampedSpeedMagnitude,
                        -7f * this._lastTrailerMultiplier,
                        7f * this._lastTrailerMultiplier);
            }
            if (this.IsIn2DMode)
            {
                // 2D zoom moves from 25 toward 10 as the absolute damped speed goes from 0 to 7;
                // the ZoomCamera setter stops it at 20.
                float zoom = Interpolate.Linear(from: 25, to: 10, t: Mathf.Abs(_dampedSpeedMagnitude), toT: 7f);
                this.ZoomCamera = zoom;

                _heightOffset = 0;
            }

            else
            {
                // 3D raises the camera by up to 7 as the absolute damped speed approaches 7, with
                // a fixed field of view.
                _heightOffset =
                    Interpolate.Linear(
                        0,
                        7f,
                        Mathf.Abs(this._dampedSpeedMagnitude),
                        7f
                    );
                this.ZoomCamera = 33.3f;

            }


            Vector3 rotatePoint =
                   cameraPosition
                   ;

            // Look target: the car position moved along the smoothed forward by the shift-based
            // look-ahead plus a speed term (height offset in 3D, zoom minus 25 in 2D) signed by
            // the damped speed, and never more than Radius behind the car.
            Vector3 rotationTarget = (this._trackingObject.transform.position +
                                                     this._dampedCarFwd *
                                                     Mathf.Clamp(this._trackingObjectBounds.size.z * camOffset * this._shift +
                                                         (!IsIn2DMode ? this._heightOffset : this.ZoomCamera - 25) * 0.3f * System.Math.Sign(this._dampedSpeedMagnitude)
                                                         , -Radius, float.MaxValue)
                                                 );
            if (IsIn2DMode)
            {
                // In 2D the target is directly below the camera at car height, so the view points
                // straight down.
                rotationTarget = new Vector3(rotatePoint.x, this._trackingObject.transform.position.y, rotatePoint.z);
            }


            Vector3 lookRotationDirection = (rotationTarget - rotatePoint)
                .normalized;

            // The up hint only fixes roll around the view direction; in 2D world +Z is the top of
            // the screen.
            transform.rotation = Quaternion.LookRotation(lookRotationDirection,
                !IsIn2DMode
                    ? this._dampedCarFwd + Vector3.up
                    : Vector3.forward);

            // Top front of the car: half a length ahead along the smoothed forward and a full
            // bounds height above the pivot.
            Vector3 positToBeGreater = this._trackingObject.transform.position +
                                       this._dampedCarFwd * (this._trackingObjectBounds.size.z * 0.5f) +
                                       new Vector3(0f, this._trackingObjectBounds.size.y, 0f)
                                       ;
            Vector3 closestPoint;
            closestPoint = positToBeGreater;

            Vector3 desiredDirection = (closestPoint - this.transform.position).normalized;

            // World point on the ray through the top-center of the viewport, one unit from the
            // camera.
            Vector3 upperCenterPoint = this._cachedCamera.ViewportToWorldPoint(new Vector3(0.5f, 1f, 1f));
            Vector3 currentDirection = (upperCenterPoint - this.transform.position).normalized;

            // When the top front of the car lies above the top edge of the view, the camera is
            // pitched up by the angle difference so the car stays fully in frame.
            if (Vector3.Dot(desiredDirection, Vector3.down) < Vector3.Dot(currentDirection, Vector3.down))
            {
                float anglerDesired = Vector3.Angle(desiredDirection, Vector3.down);
                float angleCurrent = Vector3.Angle(currentDirection, Vector3.down);
                float diff = anglerDesired - angleCurrent;

                Quaternion xRotation = Quaternion.Euler(-diff, 0, 0);
                transform.rotation *= xRotation;
            }

            // During the return after unpausing, the computed pose is blended from the saved pose
            // by the current factor; snap updates skip the blend.
            if (this._smoothReturnFactor.HasValue && this._smoothStartPosition.HasValue)
            {
                if (smooth)
                {
                    transform.position = Vector3.Lerp(
                        this._smoothStartPosition.Value,
                        this.transform.position,
                        this._smoothReturnFactor.Value);
                }
            }
            if (this._smoothReturnFactor.HasValue && this._smoothStartRotation.HasValue)
            {
                if (smooth)
                {
                    transform.rotation = Quaternion.Lerp(
                        this._smoothStartRotation.Value,
                        this.transform.rotation,
                        this._smoothReturnFactor.Value);
                }
            }
        }

        /// <summary>
        /// Any argument that is not a Vehicle, null included, clears the target, and the per-frame
        /// updaters then return early.
        /// </summary>
        public void SetTargetVehicleObjectGameView(object vehicleObjectGameView)
        {
            if (!(vehicleObjectGameView is Vehicle))
            {
                this._trackingVehicle = null;
                this._trackingObject = null;
                this._trackingObjectBounds = default(Bounds);
            }
            else
            {
                var vehicleObject = (Vehicle)vehicleObjectGameView;
                this._trackingVehicle = vehicleObject;
                this._trackingObject = vehicleObject.GetComponent<Rigidbody>();
                this._trackingObjectBounds = HelperFunctions.GetLocalBounds(this._trackingObject.transform, true, true, true);
            }
        }

        /// <summary>
        /// Acts only on the change from GamePause to Game; every other status change is ignored.
        /// </summary>
        private void OnGameStatusChanged(GameStatus gameStatus, GameStatus prevStatus)
        {
            if (gameStatus != GameStatus.GamePause)
            {
                if (gameStatus != GameStatus.Game)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            if (gameStatus == GameStatus.Game && prevStatus == GameStatus.GamePause)
            {
                // Starts a one-second blend from the current pose; the coroutine is added to
                // _shakeDisposables so a reset cancels it, and it is removed from that list once
                // it has a result.
                SmoothReturn(1f, this.transform.position, this.transform.rotation, this.SmoothLerpCurve)
                    .ToYieldInstruction(false)
                    .AddTo(this._shakeDisposables)
                    .ObserveEveryValueChanged(
                        new System.Func<ObservableYieldInstruction<Unit>, ObservableYieldInstruction<Unit>>((ObservableYieldInstruction<Unit> instruction) => { return instruction.HasResult ? instruction : null; }),
                        FrameCountType.Update)
                    .SubscribeOnMainThread()
                    .Subscribe(delegate(ObservableYieldInstruction<Unit> instruction)
                    {
                        this._shakeDisposables.Remove(instruction);
                    });
            }
        }

        /// <summary>
        /// Starts a ten-second rise that LateUpdate applies once the game has stopped playing.
        /// </summary>
        public void OnMissionFinish(bool complete)
        {
            SmoothFinish(10f, this.transform.position, this.transform.rotation)
                .ToYieldInstruction(false)
                .AddTo(this._shakeDisposables)
                .ObserveEveryValueChanged(
                    new System.Func<ObservableYieldInstruction<Unit>, ObservableYieldInstruction<Unit>>((ObservableYieldInstruction<Unit> instruction) => { return instruction.HasResult ? instruction : null; }),
                    FrameCountType.Update)
                .SubscribeOnMainThread()
                .Subscribe(delegate(ObservableYieldInstruction<Unit> instruction)
                {
                    this._shakeDisposables.Remove(instruction);
                });
        }

        /// <summary>
        /// Cancels all running camera coroutines and restores every per-type default, including the
        /// yaw for the selected type.
        /// </summary>
        public void ResetCurrentCamera()
        {
            // Iterates a snapshot because completion callbacks also remove entries from this list.
            foreach (var disposable in this._shakeDisposables.ToArray())
            {
                disposable.Dispose();
            }
            this._shakeDisposables.Clear();
            this._shakeTransformOffset = Vector3.zero;
            // Clearing these stops any unfinished return or finish animation from affecting later
            // frames.
            this._smoothReturnFactor = null;
            this._smoothStartPosition = null;
            this._smoothStartRotation = null;
            this._smoothFinishOffset = null;
            this._smoothFinishRotation = null;
            this._lastTrailerMultiplier = 1;
            this.Height = this._heightDefault;
            this.Radius = this._backOffsetDefault;
            this._heightOffset = 0f;
            this._angleOffset = 0f;
            this._cachedCamera.orthographic = false;
            this._cachedCamera.useOcclusionCulling = false;
            this._cachedCamera.orthographicSize = OthroSize;
            this._cachedCamera.nearClipPlane = !this._cachedCamera.orthographic
                ? Near
                : NearOrtho;
            this._cachedCamera.farClipPlane = Far;
            this._lookDistanceOffset = 0f;
            switch (this.CameraType)
            {
                case EnumCameraType.ForwardLeft:
                    this.AngleXZ = 315f;
                    break;
                case EnumCameraType.ForwardRight:
                    this.AngleXZ = 45f;
                    break;
                case EnumCameraType.Left:
                    this.AngleXZ = 270f;
                    break;
                case EnumCameraType.Right:
                    this.AngleXZ = 90f;
                    break;
                case EnumCameraType.Mobile:
                    this.AngleXZ = 180f;
                    break;
                case EnumCameraType.FreeMove:
                    // FreeMove restores the values saved when it was last left, instead of the
                    // defaults set above.
                    this.AngleXZ = this._freeMoveAngleXZ;
                    this.Radius = this._freeRadius;
                    this.Height = this._freeHeightCamera;
                    break;
                case EnumCameraType.ShiftingTrackPoint:
                    this._shift = 0f;
                    this.AngleXZ = 180;
                    break;
            }
        }

        /// <summary>
        /// Rotates the horizontal forward by angle degrees of yaw, scales it by radius and sets an
        /// absolute height above the car pivot; forward +Z, angle 180, radius 10.5 and height 13.5
        /// give an offset of (0, 13.5, -10.5).
        /// </summary>
        private Vector3 CalculateCameraPosition(Vector3 carFwd, float height, float radius, float angle, bool smooth = false)
        {
            Vector3 offset = carFwd;

            offset = Quaternion.Euler(0, angle, 0) * offset;
            offset *= radius;
            offset.y = height + (!IsIn2DMode ? 0 : 20);
            Vector3 cameraPosition = this._trackingObject.transform.position + offset;
            return cameraPosition;
        }

        private RaycastHit[] RaycastAll(Vector3 @from, Vector3 to)
        {
            Vector3 direction = to - @from;

            float distance = Vector3.Distance(from, to);

            direction.Normalize();

            RaycastHit[] hitsAll = Physics.RaycastAll(from, direction, distance, Layers.LayerMaskGroundOrDefault);

            return hitsAll;
        }

        /// <summary>
        /// Casts three rays from points at car height toward where the default camera would sit
        /// and, if one qualifies, returns the horizontal distance from the car to the hit minus 1
        /// as the radius; otherwise it returns the default back offset.
        /// </summary>
        private bool AvoidObstacles(out float cameraRadius)
        {
            Vector3 carPosition = this._trackingObject.transform.position +
                                  new Vector3(0f, this._trackingObjectBounds.size.y, 0f);

            RaycastHit closestHit = default(RaycastHit);
            // Starts just above the 160000 threshold tested at the end, so the result stays false
            // unless some ray records a closer hit.
            float closestHitSqrDistance = 160001f;
            bool horizontalObstacle = false;

            // Example: a forward speed of 10 gives 2; the value is clamped to -1.5..3.
            float cameraSpeed = Mathf.Clamp(Vector3.Dot(this._trackingObject.transform.forward, this._trackingObject.velocity) / 5f,
                -1.5f,
                3
            );

            // Points along the car's forward: half the car length minus 0.2.
            Vector3 carSideOffset = (this._trackingObjectBounds.size.z * 0.5f - 0.2f) * this._trackingObject.transform.forward;

            Vector3 carFwd = this._trackingObject.transform.forward;
            carFwd.y = 0f;
            carFwd.Normalize();
            Vector3 backDir = -carFwd;
            Vector3 offset = new Vector3(0f, this._heightDefault - this._trackingObjectBounds.size.y, 0f);

            Vector3 from = carPosition + carSideOffset;
            // The first two rays start at the front and rear of the car and both end at the same
            // point, the default camera spot _heightDefault above the pivot and _backOffsetDefault
            // behind it.
            Vector3 to = from + (backDir * this._backOffsetDefault + offset) - carSideOffset;

            GetClosestHit(from, to, ref closestHitSqrDistance, ref closestHit, ref horizontalObstacle);
            from = carPosition - carSideOffset;
            to = from + backDir * this._backOffsetDefault + carSideOffset + offset;
            GetClosestHit(from, to, ref closestHitSqrDistance, ref closestHit, ref horizontalObstacle);

            // The third ray starts moved along the forward in proportion to speed: at 10 forward
            // it is four times carSideOffset ahead, and its end point moves by the same amount.
            Vector3 shiftOffset = cameraSpeed * 2f * carSideOffset;

            from = carPosition + shiftOffset;
            to = from + (backDir * this._backOffsetDefault + offset);
            GetClosestHit(from, to, ref closestHitSqrDistance, ref closestHit, ref horizontalObstacle);

            bool avoidingObstacles = closestHitSqrDistance < 160000f;
            if (avoidingObstacles)
            {
                Vector3 hitPoint = closestHit.point;

                // Example: a hit 6 units behind the car horizontally gives a radius of 5.
                cameraRadius = (new Vector2(hitPoint.x, hitPoint.z)
                                 - new Vector2(carPosition.x, carPosition.z)).magnitude
                             - 1f;
            }
            else
            {
                cameraRadius = this._backOffsetDefault;
            }

            return avoidingObstacles;
        }

        /// <summary>
        /// Keeps only the nearest of this ray's hits; if that hit is rejected, farther hits on the
        /// ray are not considered, and the running best is updated only when the nearest hit
        /// qualifies.
        /// </summary>
        private bool GetClosestHit(Vector3 @from, Vector3 to, ref float closestHitSqrDistance,
            ref RaycastHit closestHit, ref bool horizontalObstacle)
        {
            bool ret = false;
            float distance;
            Vector3 difference = to - @from;
            distance = difference.magnitude;

            // A zero-length ray is cast one unit straight up instead.
            Vector3 direction = Mathf.Approximately(distance, 0f) ? Vector3.up : (to - @from) / distance;

            int hitsAmount = 0;

            if ((hitsAmount = Physics.RaycastNonAlloc(@from,
                    direction,
                    hits,
                    Mathf.Approximately(distance, 0f) ? 1f : distance,
                    Layers.LayerMaskDefault,
                    QueryTriggerInteraction.Ignore)) > 0)
            {
                if (hits.Length == 0)
                {
                    return ret;
                }

                RaycastHit closestRaycast = hits.Take(hitsAmount).OrderBy(delegate (RaycastHit raycastHit)
                                                              {
                                                                  return (raycastHit.point - @from).sqrMagnitude;
                                                              })
                                                          .FirstOrDefault();
                if (closestRaycast.Equals(default(RaycastHit)))
                {
                    return ret;
                }
                hit = closestRaycast;

                float hitDistance;
                Vector3 sub = hit.point - @from;
                hitDistance = sub.sqrMagnitude;

                // Hits are kept only on surfaces facing back toward the ray start.
                bool reverseDirect = Vector3.Dot(to - @from, hit.normal) < 0f;
                if (!reverseDirect)
                {
                    return ret;
                }

                // A normal within about 45 degrees of straight down marks a ceiling-like surface.
                bool horizontalHit =
                    Vector3.Dot(Vector3.down, hit.normal) > 0.7f;

                if (!horizontalHit)
                {
                    // Once a ceiling hit is recorded, wall hits from later rays are ignored.
                    if (horizontalObstacle)
                    {
                        return ret;
                    }
                }

                // A hit of the same kind replaces the best only if it is closer; a ceiling hit
                // replaces a wall hit at any distance.
                if (horizontalHit == horizontalObstacle && hitDistance >= closestHitSqrDistance)
                {
                    return ret;
                }

                float hitHeight = hit.point.y - @from.y;
                if (horizontalHit)
                {
                    // Ceiling hits less than 3 units above the ray start are ignored.
                    bool hitHeightIsGen = hitHeight < 3f;
                    if (hitHeightIsGen)
                    {
                        return ret;
                    }
                }

                closestHitSqrDistance = hitDistance;
                closestHit = hit;
                horizontalObstacle = horizontalHit;

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Saves only while FreeMove is current, so values from other types never overwrite the
        /// free-move settings.
        /// </summary>
        private void SaveFreeMoveCameraParameters()
        {
            if (this.CameraType != EnumCameraType.FreeMove)
            {
                return;
            }
            this._freeMoveAngleXZ = this.AngleXZ;
            this._freeRadius = this.Radius;
            this._freeHeightCamera = this.Height;
        }

        public void OnTargetCollision(Collision collision)
        {
            if (this._trackingObject == null)
            {
                return;
            }
            if (GameInfo.IsPlaying == false)
            {
                return;
            }
            float multiplier = GameEngine.Instance.MaterialsDamage.GetDamageMultiplier(collision.collider.sharedMaterial);

            // Impulse divided by mass is the velocity change; the sign of the material damage
            // multiplier flips the force, and a zero multiplier zeroes it so the next check
            // returns.
            Vector3 collisionForce = collision.impulse / this._trackingObject.mass * (float)System.Math.Sign(multiplier);

            float magnitude = collisionForce.magnitude;
            if (magnitude < 0.1f)
            {
                return;
            }
            // Compresses the magnitude: 9 becomes 3 (square root), 0.5 becomes 0.25 (square).
            if (magnitude > 1f)
            {
                collisionForce = Vector3.ClampMagnitude(collisionForce, Mathf.Sqrt(magnitude));
            }
            else
            {
                collisionForce = Vector3.ClampMagnitude(collisionForce, magnitude * magnitude);
            }
            // Contacts with another rigidbody push along the impulse, while contacts with static
            // colliders or the car's own body push the opposite way.
            collisionForce *= collision.rigidbody != null && collision.rigidbody != this._trackingObject
                ? this.ShakeForceMult
                : -this.ShakeForceMult;

            Shake(1f, collisionForce, this.ShakeCurve)
                .ToYieldInstruction(false)
                .AddTo(this._shakeDisposables)
                .ObserveEveryValueChanged(
                    new System.Func<ObservableYieldInstruction<Unit>, ObservableYieldInstruction<Unit>>((ObservableYieldInstruction<Unit> instruction) => { return instruction.HasResult ? instruction : null; }),
                    FrameCountType.Update)
                .SubscribeOnMainThread()
                .Subscribe(delegate(ObservableYieldInstruction<Unit> instruction)
                {
                    this._shakeDisposables.Remove(instruction);
                });
        }

        /// <summary>
        /// Each frame adds the curve-scaled force to _shakeTransformOffset for duration seconds;
        /// the offset is cleared after each use, so the contributions never pile up across frames.
        /// </summary>
        private IEnumerator Shake(float duration, Vector3 force, AnimationCurve damper = null)
        {
            float elapsed = 0f;

            while (elapsed < duration)
            {
                if (!GameInfo.IsPlaying)
                {
                    yield return null;
                }
                elapsed += Time.smoothDeltaTime;
                this._shakeTransformOffset += ((damper == null)
                    ? force
                    : damper.Evaluate(Mathf.Clamp01(elapsed / duration)) * force) *
                                              1f;
                yield return null;
            }
            yield break;
        }

        /// <summary>
        /// Saves the given pose and drives the blend factor from 0 to 1 over duration, mapped
        /// through the curve; if play stops it clears the state and ends early.
        /// </summary>
        private IEnumerator SmoothReturn(float duration, Vector3 currentPosition, Quaternion currentRotation,
            AnimationCurve lerpCurve = null)
        {
            this._smoothStartPosition = currentPosition;
            this._smoothStartRotation = currentRotation;
            this._smoothReturnFactor = 0f;
            float elapsed = 0f;

            while (elapsed < duration)
            {
                if (!GameInfo.IsPlaying)
                {
                    this._smoothReturnFactor = null;
                    this._smoothStartPosition = null;
                    this._smoothStartRotation = null;
                    yield break;
                }
                elapsed += Time.smoothDeltaTime;

                this._smoothReturnFactor = lerpCurve == null
                    ? Mathf.Clamp01(elapsed / duration)
                    : lerpCurve.Evaluate(Mathf.Clamp01(elapsed / duration));
                yield return null;
            }
            this._smoothReturnFactor = null;
            this._smoothStartPosition = null;
            this._smoothStartRotation = null;
        }

        /// <summary>
        /// Raises the camera speedEnd units over duration using unscaled time, so it keeps moving
        /// while time scale is 0, and turns it toward the car position captured at the start, with
        /// the car's starting forward as up.
        /// </summary>
        private IEnumerator SmoothFinish(float duration, Vector3 currentPosition, Quaternion currentRotation)
        {
            if (this._trackingObject == null)
            {
                yield break;
            }
            Vector3 trackingObjectPosition = this._trackingObject.position;
            Vector3 trackingObjectForward = this._trackingObject.transform.forward;
            this._smoothFinishOffset = currentPosition;
            this._smoothFinishRotation = currentRotation;

            float elapsed = 0f;

            while (elapsed < duration)
            {
                // Leaving the in-game status drops the finish pose so LateUpdate no longer forces
                // it.
                if (!GameInfo.IsInGame)
                {
                    this._smoothFinishOffset = null;
                    this._smoothFinishRotation = null;
                    yield break;
                }
                if (this._trackingObject == null)
                {
                    yield break;
                }
                elapsed += Time.unscaledDeltaTime;

                this._smoothFinishOffset = currentPosition + Mathf.Clamp01(elapsed / duration) * Vector3.up * speedEnd;
                this._smoothFinishRotation = Quaternion.Lerp(currentRotation,
                    Quaternion.LookRotation(trackingObjectPosition - this._smoothFinishOffset.Value,
                        trackingObjectForward),
                    Mathf.Clamp01(elapsed / duration));
                yield return null;
            }
            this._smoothFinishOffset = null;
            this._smoothFinishRotation = null;
        }

        public void ChangeCameraType(EnumCameraType cameraType)
        {
            // Saves free-move values before switching away; the reset that follows restores them
            // if FreeMove is selected again.
            if (this.CameraType == EnumCameraType.FreeMove)
            {
                this.SaveFreeMoveCameraParameters();
            }
            this.CameraType = cameraType;
            this.ResetCurrentCamera();
        }

        /// <summary>
        /// Plays the switch sound only on an actual change, then resets and snaps the tracking pose
        /// so the new mode shows at once.
        /// </summary>
        public void ChangeCameraMode(bool isOrtho)
        {
            if (this._isOrtho != isOrtho)
            {
                GameEngine.Instance.SoundManager.PlaySound("CameraSwitch", 1f);
            }
            this._isOrtho = isOrtho;

            _cachedCamera.orthographic = false;
            _cachedCamera.nearClipPlane = !isOrtho
                ? Near
                : NearOrtho;
            this.ResetCurrentCamera();
            UpdateShiftingTrackPointCamera(0, false);
        }
    }
}
