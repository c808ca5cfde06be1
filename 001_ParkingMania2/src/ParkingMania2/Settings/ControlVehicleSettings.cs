/*
 * Stores how the player controls the vehicle: the vehicle kind, the wheel and throttle input
 * types, a feature flag set, accelerometer use and sensitivity, flipped controls and the maximum
 * wheel rotation. Each setter compares the new value with the stored field, writes it, and raises
 * its own change event only on a real change, so assigning the same value again is silent.
 * Changing the vehicle kind also adjusts the feature flags through the Feature setter, which can
 * raise a second event. Reset applies the defaults in a fixed order, and Clone returns a shallow
 * copy.
 */
namespace ParkingMania2.Settings
{
    using System;

    [FullSerializer.fsObject]
    [Serializable]
    public class ControlVehicleSettings : System.ICloneable
    {
        [FullSerializer.fsProperty]
        public EnumControlFeature _feature;

        [FullSerializer.fsProperty]
        public EnumControlTypeVehicle _typeVehicle;

        [FullSerializer.fsProperty]
        public EnumControlTypeControlThrottle _typeControlThrottle;

        [FullSerializer.fsProperty]
        public EnumControlTypeControlWheel _typeControlWheel;

        [FullSerializer.fsProperty]
        public bool _accelerometerEnabled;

        [FullSerializer.fsProperty]
        public bool _flipControlEnabled;

        [FullSerializer.fsProperty]
        public float _accelerometerSensitivity;

        [FullSerializer.fsProperty]
        public int _wheelRotateMaxAngle;

        /// <summary>
        /// Nothing in this class reads the paired Min/Max constants, and the setters store any
        /// value unchecked. Keeping values within these bounds is the caller's job.
        /// </summary>
        public const int QualityLevelMin = 0;

        public const int QualityLevelMax = 6;

        /// <summary>
        /// The Reset default of 2 lies inside this 1 to 4 range.
        /// </summary>
        public const float AccelerometerSensitivityMin = 1f;

        public const float AccelerometerSensitivityMax = 4f;

        /// <summary>
        /// Stepping from the minimum by WheelRotateMaxAngleDelta gives 360, 540, 720, 900 and 1080,
        /// and that list includes the Reset default of 900.
        /// </summary>
        public const int WheelRotateMaxAngleMin = 360;

        public const int WheelRotateMaxAngleMax = 1080;

        public const int WheelRotateMaxAngleDelta = 180;

        public EnumControlTypeVehicle TypeVehicle
        {
            get
            {
                return this._typeVehicle;
            }
            set
            {
                if (this._typeVehicle != value)
                {
                    this._typeVehicle = value;
                    if (VehicleControlTypeChanged != null)
                    {
                        this.VehicleControlTypeChanged(this._typeVehicle);
                    }
                    // The vehicle event fires before this switch, so its handlers still see the
                    // old Feature flags. Car clears the PitchUpDown bit and Forklift sets it, and
                    // every other bit stays as it was. Because the write goes through Feature,
                    // ControlFeatureChanged fires only if that bit actually flipped. Other vehicle
                    // kinds leave Feature untouched.
                    switch (this._typeVehicle)
                    {
                        case EnumControlTypeVehicle.Car:
                            this.Feature &= ~EnumControlFeature.PitchUpDown;
                            break;
                        case EnumControlTypeVehicle.Forklift:
                            this.Feature |= EnumControlFeature.PitchUpDown;
                            break;
                    }
                }
            }
        }

        public bool AccelerometerEnabled
        {
            get
            {
                return this._accelerometerEnabled;
            }
            set
            {
                if (!value.Equals(this._accelerometerEnabled))
                {
                    this._accelerometerEnabled = value;
                    if (AccelerometerEnabledChanged != null)
                    {
                        this.AccelerometerEnabledChanged(this._accelerometerEnabled);
                    }
                }
            }
        }

        public float AccelerometerSensitivity
        {
            get
            {
                return this._accelerometerSensitivity;
            }
            set
            {
                // Equals is an exact comparison, so 2f and 2.0001f count as different and raise
                // the event. NaN equals NaN here, so assigning NaN twice raises the event once.
                if (!value.Equals(this._accelerometerSensitivity))
                {
                    this._accelerometerSensitivity = value;
                    if (AccelerometerSensitivityChanged != null)
                    {
                        this.AccelerometerSensitivityChanged(this._accelerometerSensitivity);
                    }
                }
            }
        }

        public int WheelRotateMaxAngle
        {
            get
            {
                return this._wheelRotateMaxAngle;
            }
            set
            {
                if (!value.Equals(this._wheelRotateMaxAngle))
                {
                    this._wheelRotateMaxAngle = value;
                    if (WheelRotateMaxAngleChanged != null)
                    {
                        this.WheelRotateMaxAngleChanged(this._wheelRotateMaxAngle);
                    }
                }
            }
        }

        public bool FlipControlEnabled
        {
            get
            {
                return this._flipControlEnabled;
            }
            set
            {
                if (!value.Equals(this._flipControlEnabled))
                {
                    this._flipControlEnabled = value;
                    if (FlipControlEnabledChanged != null)
                    {
                        this.FlipControlEnabledChanged(this._flipControlEnabled);
                    }
                }
            }
        }

        public EnumControlTypeControlWheel TypeControlWheel
        {
            get
            {
                return this._typeControlWheel;
            }
            set
            {
                if (this._typeControlWheel != value)
                {
                    this._typeControlWheel = value;
                    if (WheelControlTypeChanged != null)
                    {
                        this.WheelControlTypeChanged(this._typeControlWheel);
                    }
                }
            }
        }

        public EnumControlTypeControlThrottle TypeControlThrottle
        {
            get
            {
                return this._typeControlThrottle;
            }
            set
            {
                if (this._typeControlThrottle != value)
                {
                    this._typeControlThrottle = value;
                    if (ThrottleControlTypeChanged != null)
                    {
                        this.ThrottleControlTypeChanged(this._typeControlThrottle);
                    }
                }
            }
        }

        /// <summary>
        /// Feature is a flag set combined with bitwise operators. The setter compares the whole
        /// value, so a change to any single bit raises ControlFeatureChanged with the full new set.
        /// </summary>
        public EnumControlFeature Feature
        {
            get
            {
                return this._feature;
            }
            set
            {
                if (this._feature != value)
                {
                    this._feature = value;
                    if (ControlFeatureChanged != null)
                    {
                        this.ControlFeatureChanged(this._feature);
                    }
                }
            }
        }

        public event System.Action<EnumControlTypeVehicle> VehicleControlTypeChanged;

        public event System.Action<EnumControlTypeControlThrottle> ThrottleControlTypeChanged;

        public event System.Action<EnumControlTypeControlWheel> WheelControlTypeChanged;

        public event System.Action<EnumControlFeature> ControlFeatureChanged;

        public event System.Action<bool> AccelerometerEnabledChanged;

        public event System.Action<bool> FlipControlEnabledChanged;

        public event System.Action<float> AccelerometerSensitivityChanged;

        public event System.Action<int> WheelRotateMaxAngleChanged;


        /// <summary>
        /// Reset runs through the setters here, but no handler can be attached during construction,
        /// so no event is observed.
        /// </summary>
        public ControlVehicleSettings()
        {
            this.Reset();
        }

        /// <summary>
        /// TypeVehicle runs first because switching to Car or Forklift rewrites the PitchUpDown
        /// bit. The later Feature = None then clears whatever that switch left. Each setter raises
        /// its event only if the value differs, so resetting settings that are already at their
        /// defaults is silent.
        /// </summary>
        public void Reset()
        {
            this.TypeVehicle = EnumControlTypeVehicle.Car;
            this.TypeControlWheel = EnumControlTypeControlWheel.Slider;
            this.TypeControlThrottle = EnumControlTypeControlThrottle.Auto;
            this.Feature = EnumControlFeature.None;
            this.AccelerometerEnabled = false;
            this.AccelerometerSensitivity = 2f;
            this.WheelRotateMaxAngle = 900;
            this.FlipControlEnabled = false;
        }

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// MemberwiseClone copies every field, including the event backing delegates, so the copy
        /// shares the original's subscribers. All data fields are enums, bools and numbers, so no
        /// other state is shared.
        /// </summary>
        public ControlVehicleSettings Clone()
        {
            return (ControlVehicleSettings) base.MemberwiseClone();
        }
    }
}
