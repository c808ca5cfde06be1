/*
 * Collects three steering widgets and three throttle widgets into lookups keyed by control type,
 * and makes one of each the current control through SetWheelControl and SetThrottleControl. The
 * current widgets' value events are passed on as the Vehicle* events. Switching unsubscribes the
 * previous widget first, so only the current one drives the vehicle. Two flag sets, one for
 * visibility and one for enabling, combine with that choice: a widget is shown only if it is
 * current and its part's visible flag is set, and enabled only if it is current and its part's
 * enabled flag is set. Settings setters apply to every widget, not just the current ones, so a
 * later switch keeps those settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Settings;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets.Control.Throttle;
using ParkingMania2.UGUI.Widgets.Control.Wheel;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets.Control
{
    public class HUDControlWidget : BaseWidget
    {
        /// <summary>
        /// Bit flags, so both parts can be passed together as Wheel | Accel. Wheel governs the
        /// steering widgets and Accel governs the throttle widgets.
        /// </summary>
        [Flags]
        public enum ControlState
        {
            Wheel = 1 << 0,
            Accel = 1 << 1
        }

        [Header("WheelControls")]
        [SerializeField]
        private AbstractWheelControlWidget _wheelRotate;
        [SerializeField]
        private AbstractWheelControlWidget _wheelSlider;
        [SerializeField]
        private AbstractWheelControlWidget _wheelAccelerometer;

        [Header("ThrottleControls")]
        [SerializeField]
        private ThrottleAutoWidget _throttleAuto;
        [SerializeField]
        private ThrottleManualWidget _throttleManual;
        [SerializeField]
        private ThrottleForwardBackwardWidget _throttleForwardBackwardWidget;

        /// <summary>
        /// Both masks start with both parts on. They take effect only when an Update*Controls
        /// method runs, so until the first Set*Control call the widgets keep their scene state.
        /// </summary>
        private ControlState visible_control = ControlState.Wheel | ControlState.Accel;
        private ControlState enabled_control = ControlState.Wheel | ControlState.Accel;

        public event Action<float> VehicleAccelerateChanged;
        public event Action<float> VehicleSteerChanged;
        public event Action<bool> VehicleAutoBreaksChanged;
        public event Action<bool> VehicleHandbrakeChanged;

        public AbstractWheelControlWidget WheelControl { get; protected set; }
        public AbstractThrottleControlWidget ThrottleControl { get; protected set; }

        /// <summary>
        /// Filled in Awake. Every Set* method relies on Awake having run first.
        /// </summary>
        private Dictionary<EnumControlTypeControlWheel, AbstractWheelControlWidget> _wheelControls;
        private Dictionary<EnumControlTypeControlThrottle, AbstractThrottleControlWidget> _throttleControls;

        protected override void Awake()
        {
            // Built from the serialized fields. An unassigned field becomes a null entry under its
            // key.
            _wheelControls = new Dictionary<EnumControlTypeControlWheel, AbstractWheelControlWidget>
            {
                {EnumControlTypeControlWheel.Rotate, _wheelRotate},
                {EnumControlTypeControlWheel.Slider, _wheelSlider},
                {EnumControlTypeControlWheel.Accelerometer, _wheelAccelerometer}
            };

            _throttleControls = new Dictionary<EnumControlTypeControlThrottle, AbstractThrottleControlWidget>
            {
                {EnumControlTypeControlThrottle.Auto, _throttleAuto},
                {EnumControlTypeControlThrottle.Manual, _throttleManual},
                {EnumControlTypeControlThrottle.ForwardBackward, _throttleForwardBackwardWidget}
            };

            // Runs after the lookups are built, so they already exist when the base Awake runs.
            base.Awake();
            // The player's controller passes these controls' values on to the player's vehicle.
            gameObject.AddComponent<ParkingMania2.Vehicles.InputVehicleController>();
        }

        public void EnableControlPart(ControlState onState)
        {
            // OR only adds bits. For example, Wheel plus Accel gives Wheel | Accel, and enabling
            // an already set part changes nothing.
            enabled_control |= onState;

            UpdateEnabledControls();
        }

        public void DisableControlPart(ControlState onState)
        {
            // Clears only the given bits. For example, (Wheel | Accel) & ~Wheel leaves Accel.
            enabled_control = (enabled_control & ~onState);

            UpdateEnabledControls();
        }

        public void SetVisibleControlPart(ControlState onState, bool visible)
        {
            if (visible)
                visible_control |= onState;
            else
                visible_control = (visible_control & ~onState);

            UpdateVisibleControls();
        }

        /// <summary>
        /// Reaches every IFlipableWidget under all six controls, including hidden ones, so the flip
        /// survives a later control switch.
        /// </summary>
        public void SetFlipControlEnabled(bool flipControlEnabled)
        {            
            foreach (var throttleControl in _throttleControls.Values)
                throttleControl.ForEachComponentInChildren<IFlipableWidget>(w => w.FlipHorizontal = flipControlEnabled);

            foreach (var wheelControl in _wheelControls.Values)
                wheelControl.ForEachComponentInChildren<IFlipableWidget>(w => w.FlipHorizontal = flipControlEnabled);            
        }

        public void SetAccelerometerEnabled(bool accelerometerEnabled)
        {
            foreach (var wheelControl in _wheelControls.Values)
                wheelControl.AccelerometerEnabled = accelerometerEnabled;
        }

        public void SetAccelerometerSensitivity(float accelerometerSensitivity)
        {
            foreach (var wheelControl in _wheelControls.Values)
                wheelControl.AccelerometerSensitivity = accelerometerSensitivity;
        }

        /// <summary>
        /// Only WheelRotateWidget entries are affected. The setting is halved before the
        /// conversion, so 540 becomes 270 degrees, about 4.71 rad.
        /// </summary>
        public void SetWheelRotateMaxAngle(int wheelRotateMaxAngle)
        {
            foreach (var forwardBackwardControl in _wheelControls.Values.OfType<WheelRotateWidget>())
                forwardBackwardControl.MaxAngleRad = wheelRotateMaxAngle / 2f * Mathf.Deg2Rad;
        }

        public void SetWheelControl(EnumControlTypeControlWheel wheelControlType)
        {
            // The dictionary indexer throws KeyNotFoundException for a type that has no entry. The
            // old handler is removed before the swap so the previous widget stops raising steering
            // values.
            var newWheelControl = _wheelControls[wheelControlType];
            if (WheelControl != null)
                WheelControl.WheelValueChanged -= OnWheelValueChanged;
            WheelControl = newWheelControl;
            if (WheelControl != null)
                WheelControl.WheelValueChanged += OnWheelValueChanged;

            // Tilt steering shows no wheel, so the forward/backward buttons take their full layout;
            // beside an on-screen wheel they take the compact one.
            foreach (var control in _throttleControls.Values.OfType<ThrottleForwardBackwardWidget>())
            {
                control.SetThrottleForwardBackwardButtonsState(
                    wheelControlType == EnumControlTypeControlWheel.Accelerometer ? 
                        ThrottleForwardBackwardWidget.ThrottleForwardBackwardButtonsState.Full : 
                        ThrottleForwardBackwardWidget.ThrottleForwardBackwardButtonsState.Compact);
            }            

            // Recomputes both states, so the previous widget is disabled and hidden and the new
            // one follows the current flags.
            UpdateEnabledControls();
            UpdateVisibleControls();
        }        

        public void SetThrottleControl(EnumControlTypeControlThrottle throttleControlType)
        {
            // Same swap as SetWheelControl, but across all three throttle events.
            var newThrottleControl = _throttleControls[throttleControlType];
            if (ThrottleControl != null)
            {
                ThrottleControl.ThrottleValueChanged -= OnThrottleValueChanged;
                ThrottleControl.AutoBreaksValueChanged -= OnAutoBreaksValueChanged;
                ThrottleControl.HandbrakeValueChanged -= OnHandbrakeValueChanged;
            }
            ThrottleControl = newThrottleControl;
            if (ThrottleControl != null)
            {
                ThrottleControl.ThrottleValueChanged += OnThrottleValueChanged;
                ThrottleControl.AutoBreaksValueChanged += OnAutoBreaksValueChanged;
                ThrottleControl.HandbrakeValueChanged += OnHandbrakeValueChanged;
            }

            UpdateEnabledControls();
            UpdateVisibleControls();
        }

        private void UpdateVisibleControls()
        {
            // Hiding deactivates the whole GameObject. Disabling (below) leaves the widget on
            // screen and turns off only its component, which for throttle widgets resets their
            // values and interaction.
            foreach (var control in _throttleControls.Values)
                control.gameObject.SetActive(control == ThrottleControl && (visible_control & ControlState.Accel) == ControlState.Accel);
            foreach (var control in _wheelControls.Values)
                control.gameObject.SetActive(control == WheelControl && (visible_control & ControlState.Wheel) == ControlState.Wheel);
        }

        private void UpdateEnabledControls()
        {
            foreach (var control in _throttleControls.Values)
                control.enabled = (control == ThrottleControl && (enabled_control & ControlState.Accel) == ControlState.Accel);
            foreach (var control in _wheelControls.Values)
                control.enabled = (control == WheelControl && (enabled_control & ControlState.Wheel) == ControlState.Wheel);    
        }

        #region Control callbacks

        /// <summary>
        /// Passes values on only when something is subscribed, because raising an event with no
        /// subscribers would throw.
        /// </summary>
        private void OnThrottleValueChanged(float value)
        {
            if (VehicleAccelerateChanged != null)
                VehicleAccelerateChanged(value);
        }

        private void OnAutoBreaksValueChanged(bool value)
        {
            if (VehicleAutoBreaksChanged != null)
                VehicleAutoBreaksChanged(value);
        }

        private void OnHandbrakeValueChanged(bool value)
        {
            if (VehicleHandbrakeChanged != null)
                VehicleHandbrakeChanged(value);
        }

        private void OnWheelValueChanged(float value)
        {
            if (VehicleSteerChanged != null)
                VehicleSteerChanged(value);
        }

        #endregion
    }
}
