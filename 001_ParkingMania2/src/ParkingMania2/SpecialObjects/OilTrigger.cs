/*
 * Makes the player's vehicle slide and spin while it is on an oil patch. Each physics step the
 * player spends inside the trigger, it ensures an OilVehicleModifier is attached and keeps its
 * LifeTime at least _time, so the effect lasts that long after leaving. It also adds yaw in
 * proportion to the vehicle's speed.
 */
using ParkingMania2.Engine.Effects;
using ParkingMania2.Vehicles.VehiclesPhysics;
using UnityEngine;

namespace ParkingMania2.SpecialObjects
{
    public class OilTrigger : MonoBehaviour
    {
        [SerializeField]
        private Material _skidMaterial;

        private Rigidbody _playerRigidbody;
        private OilVehicleModifier _modifier;

        [SerializeField]
        private float _rotation = 0.005f;
        [SerializeField]
        private float _maxRotationSpeed = 1.0f;
        [SerializeField]
        private float _time = 10.0f;
        [SerializeField]
        private float _maxFriction = 1.0f;
        [SerializeField]
        private float _frictionMultiplier = 1.0f;

        private void Awake()
        {
            var vehicle = Economy.Visualization.WorldContainer.Instance.CurrentPlayerVehicle;
            if (vehicle != null)
            {
                _playerRigidbody = vehicle.VehiclePhysics.Rigidbody;
            }

            // Each patch picks its spin direction once, with even odds.
            if (UnityEngine.Random.value > 0.5f)
            {
                _rotation *= -1.0f;
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (other.attachedRigidbody == _playerRigidbody)
            {
                // Find or Add Modifier
                if (_modifier == null)
                {
                    // Values are applied only when the reference is acquired; a destroyed modifier
                    // compares equal to null in Unity, so it is found or added again later.
                    _modifier = _playerRigidbody.gameObject.GetComponent<OilVehicleModifier>();
                    // An existing modifier, possibly from another patch, is only raised; its saved
                    // originals stay, so Deinit still restores the pre-oil values.
                    if (_modifier != null)
                    {
                        // Override values
                        if (_modifier.FrictionMul < _frictionMultiplier)
                        {
                            _modifier.FrictionMul = _frictionMultiplier;
                        }
                        if (_modifier.MaxFriction < _maxFriction)
                        {
                            _modifier.MaxFriction = _maxFriction;
                        }
                        if (_modifier.SkidMaterial != _skidMaterial)
                        {
                            _modifier.SkidMaterial = _skidMaterial;
                        }
                    }
                    else
                    {
                        _modifier = _playerRigidbody.gameObject.AddComponent<OilVehicleModifier>();
                        _modifier.Init(_skidMaterial, _maxFriction, _frictionMultiplier, _time);
                    }
                }

                if (_time > _modifier.LifeTime)
                {
                    _modifier.LifeTime = _time;
                }

                // Molette rotation
                Vector3 rot = _playerRigidbody.angularVelocity;
                if (rot.sqrMagnitude < _maxRotationSpeed * _maxRotationSpeed)
                {
                    // VelocityChange ignores mass: at speed 20 with _rotation 0.005 the yaw rate
                    // rises by 0.1 per step, until angular speed reaches _maxRotationSpeed.
                    _playerRigidbody.AddRelativeTorque(0.0f,
                        _playerRigidbody.velocity.magnitude * _rotation,
                        0.0f,ForceMode.VelocityChange);
                }
            }
        }
    }
}
