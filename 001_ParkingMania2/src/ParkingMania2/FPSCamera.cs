/*
 * Moves the camera freely with mouse look and input axes, and can keep it at a fixed offset from
 * the player's vehicle. Each Update builds a target rotation and position, eases or sets the
 * camera toward them, then records the offset again in vehicle terms. The next frame therefore
 * follows the vehicle from wherever the camera ended up. While enabled it sets a skybox, a 150
 * shadow distance, four cascades and a 1000 far clip plane, and it restores the saved shadow and
 * clip values on disable.
 */
using ParkingMania2.Economy.Visualization;
using UnityEngine;

namespace ParkingMania2
{
    public class FPSCamera : MonoBehaviour
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
        public bool ClampVerticalRotation = true;
        public float MinimumX = -90F;
        public float MaximumX = 90F;
        public bool Smooth = true;
        public float SmoothTime = 5f;
        public bool lockCursor = true;
        private const float FarClipPlane = 1000f;

        private bool _followPosition;
        private bool _followRotation;
    
        private Camera _camera;
        private float _farClipPlane;
        private Vector3 _cameraTargetRot;
        private Vector3 _position;
        private Vector3 _followShift;
        private Vector3 _followPos;
        private Vector3 _followRot;
        /// <summary>
        /// Global quality values saved in OnEnable and written back in OnDisable.
        /// </summary>
        private float _prevShadowDistance;
        private int _prevShadowCascades;

        public bool FollowPosition
        {
            get { return _followPosition; }
            // Changing either follow flag records the offsets again from the current target.
            set
            {
                _followPosition = value;
                UpdateFollowPositionAndRotation();
            }
        }

        public bool FollowRotation
        {
            get { return _followRotation; }
            set
            {
                _followRotation = value;
                UpdateFollowPositionAndRotation();
            }
        }

        void OnEnable()
        {
            RenderSettings.skybox = Resources.Load<Material>("Materials/Skybox");
            _prevShadowDistance = QualitySettings.shadowDistance;
            _prevShadowCascades = QualitySettings.shadowCascades;
            QualitySettings.shadowDistance = 150;
            QualitySettings.shadowCascades = 4;
            _camera = GetComponent<Camera>();
            _cameraTargetRot = transform.rotation.eulerAngles;
            _position = transform.position;
            _farClipPlane = _camera.farClipPlane;
            _camera.farClipPlane = FarClipPlane;
            UpdateFollowPositionAndRotation();
        }

        void OnDisable()
        {
            RenderSettings.skybox = null;
            QualitySettings.shadowDistance = _prevShadowDistance;
            QualitySettings.shadowCascades = _prevShadowCascades;
            _camera.farClipPlane = _farClipPlane;
        }

        void Update()
        {

            if (Input.GetMouseButton(1))
            {
                // When rotation follows the vehicle, the target is first rebuilt from the vehicle,
                // so mouse input adds to the vehicle-relative direction.
                if (_followRotation)
                {
                    Vector3 worldRot = WorldContainer.Instance.CurrentPlayerVehicle.transform.TransformDirection(_followRot);
                    _cameraTargetRot = Quaternion.FromToRotation(Vector3.forward, worldRot).eulerAngles;
                }
                else
                {
                    _cameraTargetRot.z = 0;
                }
                _cameraTargetRot.y += Input.GetAxis("Mouse X") * XSensitivity;
                _cameraTargetRot.x -= Input.GetAxis("Mouse Y") * YSensitivity;
                // Pitch is kept within MinimumX..MaximumX.
                _cameraTargetRot.x = Mathf.Clamp(_cameraTargetRot.x, MinimumX, MaximumX);
            }
            else if (_followRotation)
            {
                Vector3 worldRot = WorldContainer.Instance.CurrentPlayerVehicle.transform.TransformDirection(_followRot);
                _cameraTargetRot = Quaternion.FromToRotation(Vector3.forward, worldRot).eulerAngles;
            }

            if (_followPosition)
            {
                if (_followRotation)
                {
                    // Following both keeps the same local point on the vehicle, so the camera
                    // swings with it; following position only keeps a world-space shift.
                    _position = WorldContainer.Instance.CurrentPlayerVehicle.transform.TransformPoint(_followPos);
                }
                else
                {
                    _position = WorldContainer.Instance.CurrentPlayerVehicle.transform.position + _followShift;
                }
            }
            // Axes move the camera 0.1 units per frame per unit of input, not scaled by frame
            // time.
            _position += Input.GetAxis("Camera Vertical") * _camera.transform.forward * 0.1f;
            _position += Input.GetAxis("Camera Horizontal") * _camera.transform.right * 0.1f;
            _position += Input.GetAxis("Camera Up Down") * Vector3.up * 0.1f;

            Quaternion rot = Quaternion.Euler(_cameraTargetRot);
            if (Smooth)
            {
                // SmoothTime * deltaTime is the fraction covered each frame: 5 at 60 fps gives
                // about 0.083.
                _camera.transform.rotation = Quaternion.Slerp(_camera.transform.rotation, rot, SmoothTime * Time.deltaTime);
                _camera.transform.position = Vector3.Lerp(_camera.transform.position, _position, SmoothTime * Time.deltaTime);
            }
            else
            {
                _camera.transform.localRotation = rot;
                _camera.transform.position = _position;
            }

            // Re-captures the follow offsets from the target position and target rotation, so
            // this frame's moves become the new offset.
            UpdateFollowPositionAndRotation();
        }

        private void UpdateFollowPositionAndRotation()
        {
            // While disabled nothing is recorded; OnEnable calls this again.
            if (!enabled)
                return;

            if (_followPosition)
            {
                _followPos = WorldContainer.Instance.CurrentPlayerVehicle.transform.InverseTransformPoint(_position);
                _followShift = -WorldContainer.Instance.CurrentPlayerVehicle.transform.position + _position;
            }
            if (_followRotation)
            {
                // The look direction is stored in vehicle-local space, so Update can turn it back
                // using the vehicle's current rotation.
                _followRot = Quaternion.Euler(_cameraTargetRot) * Vector3.forward;
                _followRot = WorldContainer.Instance.CurrentPlayerVehicle.transform.InverseTransformDirection(_followRot);
            }
        }
    }
}
