/*
 * Gathers all player-facing options in one place: gameplay toggles, audio, vibration, resolution,
 * graphics quality and locale, plus nested control, camera and shader settings objects. The scalar
 * options follow the same compare-write-notify setter pattern and raise a per-option event only
 * when the value changes. The nested objects are created once in the constructor and exposed
 * read-only, so callers subscribe to their events directly. Reset cascades into the nested
 * objects, and Clone copies each of them instead of sharing them.
 */
namespace ParkingMania2.Settings
{
    using System;
    using ParkingMania2.LocalizationSystem;

    [FullSerializer.fsObject]
    [Serializable]
    public class GameSettings : System.ICloneable
    {
        [FullSerializer.fsProperty] public bool _completeMissionByClick;

        [FullSerializer.fsProperty] public bool _vehicleDamageEnabled;

        [FullSerializer.fsProperty] public bool _loadConfigOnStartEnabled;

        [FullSerializer.fsProperty] public bool _trafficEnabled;

        [FullSerializer.fsProperty] public bool _musicEnabled;

        [FullSerializer.fsProperty] public bool _soundEnabled;

        [FullSerializer.fsProperty] public bool _vibroEnabled;

        [FullSerializer.fsProperty] public bool _halfResolutionEnabled;

        [FullSerializer.fsProperty] public int _graphicsQuality;

        [FullSerializer.fsProperty] public ControlVehicleSettings _controlVehicleSettings;

        [FullSerializer.fsProperty] public LanguageCode _locale;

        /// <summary>
        /// _saveSuffix has no property or event and is not touched by Reset, so it keeps whatever
        /// value was assigned or deserialized. Clone copies it along with the other fields.
        /// </summary>
        [FullSerializer.fsProperty] public string _saveSuffix;

        [FullSerializer.fsProperty] public CameraSettings _cameraSettings;

        [FullSerializer.fsProperty] public ShaderSettings _shaderSettings;

        /// <summary>
        /// The three nested objects must exist before Reset runs, because Reset calls Reset on each
        /// of them. Calling Reset first would throw a NullReferenceException.
        /// </summary>
        public GameSettings()
        {
            this._controlVehicleSettings = new ControlVehicleSettings();
            this._cameraSettings = new CameraSettings();
            this._shaderSettings = new ShaderSettings();
            this.Reset();
        }

        public bool TrafficEnabled
        {
            get
            {
                return this._trafficEnabled;
            }
            set
            {
                // Every scalar option here uses this setter pattern: compare, store, then notify
                // with the stored value, so a handler reading the property sees the new value.
                if (value != this._trafficEnabled)
                {
                    this._trafficEnabled = value;
                    if (TrafficEnabledChanged != null)
                    {
                        this.TrafficEnabledChanged(this._trafficEnabled);
                    }
                }
            }
        }

        public event System.Action<bool> TrafficEnabledChanged;

        public bool CompleteMissionByClick
        {
            get
            {
                return this._completeMissionByClick;
            }
            set
            {
                if (value != this._completeMissionByClick)
                {
                    this._completeMissionByClick = value;
                    // The event is raised after the field is written. A handler that assigns the
                    // property again re-enters this setter, which returns quietly if the value
                    // matches.
                    if (this.CompleteMissionByClickChanged != null)
                    {
                        this.CompleteMissionByClickChanged(this._completeMissionByClick);
                    }
                }
            }
        }

        public event System.Action<bool> CompleteMissionByClickChanged;

        public bool VehicleDamageEnabled
        {
            get
            {
                return this._vehicleDamageEnabled;
            }
            set
            {
                if (value != this._vehicleDamageEnabled)
                {
                    this._vehicleDamageEnabled = value;
                    if (this.VehicleDamageEnabledChanged != null)
                    {
                        this.VehicleDamageEnabledChanged(this._vehicleDamageEnabled);
                    }
                }
            }
        }

        public bool LoadConfigOnStart
        {
            get
            {
                return this._loadConfigOnStartEnabled;
            }
            set
            {
                if (value != this._loadConfigOnStartEnabled)
                {
                    this._loadConfigOnStartEnabled = value;
                    if (this.LoadConfigOnStartChanged != null)
                    {
                        this.LoadConfigOnStartChanged(this._loadConfigOnStartEnabled);
                    }
                }
            }
        }

        public event System.Action<bool> LoadConfigOnStartChanged;

        public event System.Action<bool> VehicleDamageEnabledChanged;

        public bool MusicEnabled
        {
            get
            {
                return this._musicEnabled;
            }
            set
            {
                if (value != this._musicEnabled)
                {
                    this._musicEnabled = value;
                    if (this.MusicEnabledChanged != null)
                    {
                        this.MusicEnabledChanged(this._musicEnabled);
                    }
                }
            }
        }

        public bool SoundEnabled
        {
            get
            {
                return this._soundEnabled;
            }
            set
            {
                if (value != this._soundEnabled)
                {
                    this._soundEnabled = value;
                    if (this.SoundEnabledChanged != null)
                    {
                        this.SoundEnabledChanged(this._soundEnabled);
                    }
                }
            }
        }

        public bool VibroEnabled
        {
            get
            {
                return this._vibroEnabled;
            }
            set
            {
                if (value != this._vibroEnabled)
                {
                    this._vibroEnabled = value;
                    if (this.VibroEnabledChanged != null)
                    {
                        this.VibroEnabledChanged(this._vibroEnabled);
                    }
                }
            }
        }

        public bool HalfResolutionEnabled
        {
            get
            {
                return this._halfResolutionEnabled;
            }
            set
            {
                if (value != this._halfResolutionEnabled)
                {
                    this._halfResolutionEnabled = value;
                    if (this.HalfResolutionEnabledChanged != null)
                    {
                        this.HalfResolutionEnabledChanged(this._halfResolutionEnabled);
                    }
                }
            }
        }

        public int GraphicsQuality
        {
            get
            {
                return this._graphicsQuality;
            }
            set
            {
                if (value != this._graphicsQuality)
                {
                    this._graphicsQuality = value;
                    if (this.GraphicsQualityChanged != null)
                    {
                        this.GraphicsQualityChanged(this._graphicsQuality);
                    }
                }
            }
        }

        /// <summary>
        /// Only a getter is exposed, so outside code changes the nested object in place rather than
        /// replacing it. Handlers attached to it stay attached across GameSettings.Reset, which
        /// resets the same instance.
        /// </summary>
        public ControlVehicleSettings ControlVehicleSettings
        {
            get { return this._controlVehicleSettings; }
        }

        public CameraSettings CameraSettings
        {
            get { return this._cameraSettings; }
        }

        public ShaderSettings ShaderSettings
        {
            get { return this._shaderSettings; }
        }

        /// <summary>
        /// Setting the same code again raises nothing, and LocaleChanged receives the newly stored
        /// code.
        /// </summary>
        public LanguageCode Locale
        {
            get { return this._locale; }
            set
            {
                if (!value.Equals(this._locale))
                {
                    this._locale = value;
                    if (this.LocaleChanged != null)
                    {
                        this.LocaleChanged(this._locale);
                    }
                }
            }
        }

        public event System.Action<bool> MusicEnabledChanged;
        public event System.Action<bool> SoundEnabledChanged;
        public event System.Action<bool> VibroEnabledChanged;
        public event System.Action<bool> HalfResolutionEnabledChanged;
        public event System.Action<int> GraphicsQualityChanged;
        public event System.Action<LanguageCode> LocaleChanged;

        /// <summary>
        /// The defaults are: traffic on, click completion off, config loading and vehicle damage
        /// on, sound and music on, vibration and half resolution off, graphics quality 2 and the
        /// English locale. The enabled local is simply true, assigned twice. Each assignment goes
        /// through the public setter, so only options that differ from their default raise events.
        /// The nested Resets run last, so a handler on a top-level event still sees the old nested
        /// values.
        /// </summary>
        public void Reset()
        {
            this.TrafficEnabled = true;
            this.CompleteMissionByClick = false;
            var enabled = true;
            this.LoadConfigOnStart = enabled;
            this.VehicleDamageEnabled = enabled;
            enabled = true;
            this.SoundEnabled = enabled;
            this.MusicEnabled = enabled;
            this.VibroEnabled = false;
            this.HalfResolutionEnabled = false;
            // GraphicsQuality is stored unchecked. ControlVehicleSettings declares a 0 to 6
            // QualityLevel range, and 2 falls within it.
            this.GraphicsQuality = 2;
            this.Locale = LanguageCode.EN;
            this._controlVehicleSettings.Reset();
            this._cameraSettings.Reset();
            this._shaderSettings.Reset();
        }

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// MemberwiseClone alone would leave the clone pointing at the same nested objects, so
        /// edits to its control or camera settings would show up in the original. Each nested
        /// reference is therefore replaced with that object's own Clone. Top-level event delegates
        /// are carried over as well, so the original's handlers still fire when the clone's scalar
        /// options change.
        /// </summary>
        public GameSettings Clone()
        {
            var clone = (GameSettings) base.MemberwiseClone();
            clone._controlVehicleSettings = this._controlVehicleSettings.Clone();
            clone._cameraSettings = this._cameraSettings.Clone();
            clone._shaderSettings = this._shaderSettings.Clone();
            return clone;
        }
    }
}
