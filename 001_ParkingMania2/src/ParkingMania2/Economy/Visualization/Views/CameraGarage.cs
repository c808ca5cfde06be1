using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Vehicles;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// Camera of the garage scene. The garage is built far from the city at DefaultGaragePosition;
    /// the camera keeps looking at the vehicle of the garage view it targets.
    /// </summary>
    public class CameraGarage : MonoBehaviour
    {
        public static readonly Vector3 DefaultGaragePosition = new Vector3(0f, -1000f, 0f);

        private static CameraGarage _instance;

        [SerializeField]
        private float _defaultCarRotation;

        private IVehicleObjectGarageView _target;

        public static CameraGarage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<CameraGarage>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Y rotation of a vehicle placed in the garage, in degrees.
        /// </summary>
        public float DefaultCarRotation
        {
            get { return _defaultCarRotation; }
        }

        public void SetTargetVehicleObjectGarageView(IVehicleObjectGarageView view)
        {
            _target = view;
        }

        protected virtual void Awake()
        {
            _instance = this;
        }

        protected virtual void LateUpdate()
        {
            var vehicle = _target != null ? _target.VehicleObject as Vehicle : null;
            if (vehicle != null)
            {
                transform.LookAt(vehicle.transform);
            }
        }
    }
}
