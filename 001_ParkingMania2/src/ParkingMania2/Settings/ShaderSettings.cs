/*
 * Holds four vehicle shader toggles that FullSerializer persists and that announce each change
 * through a per-flag event. Each property setter writes its backing field and raises its event
 * only when the value actually differs, so repeated assignments are silent. The constructor runs
 * Reset before anyone can subscribe, so no events fire then; a later Reset raises events only for
 * flags that differ from the defaults. Clone returns a shallow field copy.
 */
using System;
using FullSerializer;

namespace ParkingMania2.Settings
{
    [fsObject]
    [Serializable]
    public class ShaderSettings : ICloneable
    {
        /// <summary>
        /// Writing these public fields directly, rather than through the properties below, changes
        /// the value without raising any change event.
        /// </summary>
        [fsProperty]
        public bool _vehicleReflectionEnabled;
        [fsProperty]
        public bool _vehicleMasksEnabled;
        [fsProperty]
        public bool _vehicleNormalMapEnabled;
        [fsProperty]
        public bool _vehicleGradientEnabled;

        public event Action<bool> VehicleReflectionChanged;
        public event Action<bool> VehicleMasksChanged;
        public event Action<bool> VehicleNormalMapChanged;
        public event Action<bool> VehicleGradientChanged;

        public bool VehicleReflectionEnabled
        {
            get { return _vehicleReflectionEnabled; }
            set
            {
                if (_vehicleReflectionEnabled != value)
                {
                    _vehicleReflectionEnabled = value;

                    if (VehicleReflectionChanged != null)
                        VehicleReflectionChanged(_vehicleReflectionEnabled);
                }
            }
        }

        public bool VehicleMasksEnabled
        {
            get { return _vehicleMasksEnabled; }
            set
            {
                if (_vehicleMasksEnabled != value)
                {
                    _vehicleMasksEnabled = value;

                    if (VehicleMasksChanged != null)
                        VehicleMasksChanged(_vehicleMasksEnabled);
                }
            }
        }

        public bool VehicleNormalMapEnabled
        {
            get { return _vehicleNormalMapEnabled; }
            set
            {
                if (_vehicleNormalMapEnabled != value)
                {
                    _vehicleNormalMapEnabled = value;

                    if (VehicleNormalMapChanged != null)
                        VehicleNormalMapChanged(_vehicleNormalMapEnabled);
                }
            }
        }

        public bool VehicleGradientEnabled
        {
            get { return _vehicleGradientEnabled; }
            set
            {
                if (_vehicleGradientEnabled != value)
                {
                    _vehicleGradientEnabled = value;

                    if (VehicleGradientChanged != null)
                        VehicleGradientChanged(_vehicleGradientEnabled);
                }
            }
        }

        public ShaderSettings()
        {
            Reset();
        }

        public void Reset()
        {
            VehicleReflectionEnabled = true;
            VehicleMasksEnabled = true;
            VehicleNormalMapEnabled = false;
            VehicleGradientEnabled = true;
        }

        /// <summary>
        /// The explicit ICloneable version forwards to the typed Clone, so both return the same
        /// kind of copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        public ShaderSettings Clone()
        {
            // MemberwiseClone also copies the event backing fields, so the copy starts with the
            // same subscribers as this instance.
            return (ShaderSettings)MemberwiseClone();
        }
    }
}
