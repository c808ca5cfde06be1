using UnityEngine;

namespace ParkingMania2.Traffic
{
    /// <summary>
    /// Barrier gate. While Automatic it opens as long as a vehicle (any body with a rigidbody) is
    /// inside its trigger; otherwise it follows Open. The barrier turns about its local X axis
    /// toward the open or closed angle at a fixed speed.
    /// </summary>
    public class AutomaticGate : MonoBehaviour
    {
        [SerializeField]
        private Transform _barrier;
        [SerializeField]
        private float _openAngle = 90f;
        [SerializeField]
        private float _angularSpeed = 90f;

        private bool _automatic = true;
        private bool _open;
        private int _bodiesInside;
        private float _angle;

        public bool Automatic
        {
            get { return _automatic; }
            set { _automatic = value; }
        }

        public bool Open
        {
            get { return _open; }
            set { _open = value; }
        }

        public bool IsOpened
        {
            get { return _automatic ? _bodiesInside > 0 : _open; }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.attachedRigidbody != null)
                _bodiesInside++;
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.attachedRigidbody != null)
                _bodiesInside = Mathf.Max(0, _bodiesInside - 1);
        }

        private void Update()
        {
            float target = IsOpened ? _openAngle : 0f;
            _angle = Mathf.MoveTowards(_angle, target, _angularSpeed * Time.deltaTime);
            _barrier.localRotation = Quaternion.Euler(_angle, 0f, 0f);
        }
    }
}
