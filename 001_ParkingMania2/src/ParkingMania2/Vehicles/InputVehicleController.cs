using ParkingMania2.Economy.Visualization;
using ParkingMania2.UGUI.Widgets.Control;
using UnityEngine;

namespace ParkingMania2.Vehicles
{
    /// <summary>
    /// The player's controller (ControllerType.InputController): it sits beside the HUD control
    /// widget, takes its steer, throttle, auto-brake and handbrake values and drives the player's
    /// vehicle with them. It follows WorldContainer's current player vehicle; the vehicle it lets
    /// go is left with no steer and no throttle.
    /// </summary>
    public class InputVehicleController : MonoBehaviour, IVehicleController
    {
        private HUDControlWidget _control;
        private IVehicle _controlledVehicle;
        private bool _enabled = true;
        private float _steer;
        private float _acceleration;
        private bool _autoBreaks;
        private bool _handbrake;

        /// <summary>
        /// While false, input is still recorded but not passed on.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                if (_enabled)
                {
                    DriveVehicle(_controlledVehicle);
                }
            }
        }

        public IVehicle ControlledVehicle
        {
            get { return _controlledVehicle; }
            set { DriveVehicle(value); }
        }

        /// <summary>
        /// Takes over vehicle and gives it the current input at once.
        /// </summary>
        public void DriveVehicle(IVehicle vehicle)
        {
            // Unity's null check skips a let-go vehicle that is already destroyed.
            if (_controlledVehicle as Component != null && !ReferenceEquals(_controlledVehicle, vehicle))
            {
                _controlledVehicle.Steer(0f);
                _controlledVehicle.Accelerate(0f);
            }
            _controlledVehicle = vehicle;
            if (!_enabled || vehicle == null)
            {
                return;
            }
            vehicle.AutoBreaks = _autoBreaks;
            vehicle.Handbrake = _handbrake;
            vehicle.Steer(_steer);
            vehicle.Accelerate(_acceleration);
        }

        private void Awake()
        {
            _control = GetComponent<HUDControlWidget>();
            _control.VehicleSteerChanged += OnVehicleSteerChanged;
            _control.VehicleAccelerateChanged += OnVehicleAccelerateChanged;
            _control.VehicleAutoBreaksChanged += OnVehicleAutoBreaksChanged;
            _control.VehicleHandbrakeChanged += OnVehicleHandbrakeChanged;
        }

        /// <summary>
        /// Hooked here rather than in Awake, so WorldContainer has woken first.
        /// </summary>
        private void Start()
        {
            WorldContainer.Instance.CurrentPlayerVehicleChanged += OnCurrentPlayerVehicleChanged;
            DriveVehicle(WorldContainer.Instance.CurrentPlayerVehicle);
        }

        private void OnDestroy()
        {
            _control.VehicleSteerChanged -= OnVehicleSteerChanged;
            _control.VehicleAccelerateChanged -= OnVehicleAccelerateChanged;
            _control.VehicleAutoBreaksChanged -= OnVehicleAutoBreaksChanged;
            _control.VehicleHandbrakeChanged -= OnVehicleHandbrakeChanged;
            if (WorldContainer.Instance != null)
            {
                WorldContainer.Instance.CurrentPlayerVehicleChanged -= OnCurrentPlayerVehicleChanged;
            }
        }

        private void OnCurrentPlayerVehicleChanged(Vehicle newVehicle, Vehicle oldVehicle)
        {
            DriveVehicle(newVehicle);
        }

        private void OnVehicleSteerChanged(float value)
        {
            _steer = value;
            if (_enabled && _controlledVehicle != null)
            {
                _controlledVehicle.Steer(value);
            }
        }

        private void OnVehicleAccelerateChanged(float value)
        {
            _acceleration = value;
            if (_enabled && _controlledVehicle != null)
            {
                _controlledVehicle.Accelerate(value);
            }
        }

        private void OnVehicleAutoBreaksChanged(bool value)
        {
            _autoBreaks = value;
            if (_enabled && _controlledVehicle != null)
            {
                _controlledVehicle.AutoBreaks = value;
            }
        }

        private void OnVehicleHandbrakeChanged(bool value)
        {
            _handbrake = value;
            if (_enabled && _controlledVehicle != null)
            {
                _controlledVehicle.Handbrake = value;
            }
        }
    }
}
