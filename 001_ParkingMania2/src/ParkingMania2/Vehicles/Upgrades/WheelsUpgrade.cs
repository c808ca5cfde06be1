using ParkingMania2.Vehicles.VehiclesPhysics;
using UnityEngine;

namespace ParkingMania2.Vehicles.Upgrades
{
    /// <summary>
    /// Replacement wheel set. CreateWheels builds one copy of WheelPrefab in place of each wheel
    /// the vehicle has while the upgrade is parented to it, keeping that wheel's role.
    /// </summary>
    public class WheelsUpgrade : AbstractUpgrade
    {
        /// <summary>
        /// Wheel model; it needs a MeshFilter with a mesh for the wheel's size.
        /// </summary>
        public GameObject WheelPrefab;

        private GameObject _wheelsRoot;
        private BasicVehiclePhysics.Wheel[] _wheels;

        public GameObject WheelsRoot
        {
            get { return _wheelsRoot; }
        }

        public BasicVehiclePhysics.Wheel[] Wheels
        {
            get { return _wheels; }
        }

        /// <summary>
        /// True when new wheel objects were made; false when this set already exists, or there is
        /// no prefab or no vehicle wheel set to follow.
        /// </summary>
        public bool CreateWheels()
        {
            var physics = GetComponentInParent<BasicVehiclePhysics>();
            if (_wheelsRoot != null || WheelPrefab == null || physics == null || physics.Wheels == null)
            {
                return false;
            }
            _wheelsRoot = new GameObject("UpgradeWheels");
            _wheelsRoot.transform.SetParent(transform, false);
            var defaultWheels = physics.Wheels;
            _wheels = new BasicVehiclePhysics.Wheel[defaultWheels.Length];
            for (int i = 0; i < defaultWheels.Length; i++)
            {
                var source = defaultWheels[i];
                var wheelTransform = new GameObject(source.WheelTransform.name).transform;
                wheelTransform.SetParent(_wheelsRoot.transform, false);
                wheelTransform.position = source.WheelTransform.position;
                wheelTransform.rotation = source.WheelTransform.rotation;
                var visual = Instantiate(WheelPrefab);
                visual.transform.SetParent(wheelTransform, false);
                _wheels[i] = new BasicVehiclePhysics.Wheel
                {
                    WheelTransform = wheelTransform,
                    WheelVisual = visual.GetComponentInChildren<Renderer>(),
                    NumberOfWheels = source.NumberOfWheels,
                    IsEngineWheel = source.IsEngineWheel,
                    IsSteeringWheel = source.IsSteeringWheel,
                    SteerAngleModifier = source.SteerAngleModifier
                };
            }
            return true;
        }

        public void DestroyWheels()
        {
            if (_wheelsRoot != null)
            {
                Destroy(_wheelsRoot);
            }
            _wheelsRoot = null;
            _wheels = null;
        }
    }
}
