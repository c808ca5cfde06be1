/*
 * Each frame, keeps the object at Target's position plus Shift, bobbing it up to one more unit
 * along Shift's direction while turning its local yaw between 0 and 180 degrees, both eased by
 * SmoothStep.
 */
using UnityEngine;

namespace ParkingMania2
{
    public class HoveringObject : MonoBehaviour
    {
        public Transform Target;
        public Vector3 Shift;

        private const float MaxShiftAnimation = 1;
        private const float MaxRotationAnimation = 180f;
        private const float Speed = 2f;

        private float _shift;
        private Vector3 _direction;
        private Transform _cachedTransform;

        private float shiftDir = 1f;

        private void Awake()
        {
            _cachedTransform = transform;
            _direction = Shift.normalized;
        }

        private void Start()
        {
            _cachedTransform = transform;
            _direction = Shift.normalized;
        }

        private void Update()
        {
            _cachedTransform.position = Target.position + Shift + Mathf.SmoothStep(0, MaxShiftAnimation, _shift) * _direction;

            var eurler = _cachedTransform.localRotation.eulerAngles;
            eurler.y = Mathf.SmoothStep(0, MaxRotationAnimation, _shift);
            _cachedTransform.localRotation = Quaternion.Euler(eurler);

            // The phase grows by 2 per second, so one sweep from 0 to 1 takes about half a second.
            _shift += shiftDir * Time.deltaTime * Speed;

            // When the phase overshoots, it is clamped back into 0..1 and the direction flips, so
            // motion ping-pongs instead of jumping.
            if (_shift > MaxShiftAnimation || _shift < 0)
            {
                _shift = Mathf.Clamp01(_shift);
                shiftDir *= -1;
            }
        }
    }
}
