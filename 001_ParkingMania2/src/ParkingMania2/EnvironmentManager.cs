/*
 * Drives a looping day cycle for scene lighting. SunTimes is a ring of phases, each lasting
 * SwitchTime seconds of scaled time, and while in the city the sun, fog, ambient light, shader
 * globals and camera effects are blended from the current phase toward the next. ProcessTime uses
 * up the real time that has passed, steps CurrentTimeIndex past every phase that has run out, then
 * calls UpdateTime(true). LateUpdate calls UpdateTime every frame once a player is loaded. In the
 * garage the clock does not advance and GarageSunParameters are applied at once, and the sun only
 * rotates while the player's vehicle is driving and steering, or when forced.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Effects;
using ParkingMania2.Engine;
using UnityEngine;

namespace ParkingMania2
{
    public class EnvironmentManager : MonoBehaviour
    {
        private const string EnvironmentMapName = "_EnvironmentMap";
        private const int DefaultSunTimeIndex = 2;
        private const float TimeMultiplier = 0.001f;
        private const float MinTimeDelta = 60f;
        private const float MaxTimeDelta = float.MaxValue;

        public SunParameters[] SunTimes;
        private List<SunParameters> _sunTimesList;
        public SunParameters GarageSunParameters;
        public Light Sun;
        public Cubemap CityEnvironmentMap;
        public Cubemap GarageEnvironmentMap;

        private bool _night;
        private bool _isGarage;
        private int _emissionId;
        private int _brightnessId;

        private Action _setTimeOnLateUpdate;

        private CameraEffects _cameraEffects;

        /// <summary>
        /// Taken from the config's EnvironmentTimeFactor and applied to every consumed time delta,
        /// so a value of 2 runs the cycle twice as fast.
        /// </summary>
        private float RealTimeToSunTimeFactor = 1;
        private bool _isPlayerLoaded;

        public int CurrentTimeIndex { get; private set; }

        public bool Night
        {
            get { return _night; }
        }

        public float CurrentGameTime
        {
            get
            {
                // Adding SwitchTime for every phase up to and including the current one, then
                // subtracting what is left, gives seconds since the cycle start. Float % in C#
                // keeps the sign, hence the correction below.
                float currentTime = (SunTimes.Take(CurrentTimeIndex + 1).Aggregate(0f, (f, parameters) => f + parameters.SwitchTime) - _currentSwitchTime) % _totalSwitchTime;
                if (currentTime < 0)
                    currentTime += _totalSwitchTime;
                // The cycle fraction is mapped onto 24 hours starting at 06:00: with a 2400 s
                // cycle and 600 s elapsed, 600/2400*24+6 = 12.
                return ((currentTime / _totalSwitchTime) * 24f + 6f) % 24f;
            }
        }

        private SunParameters _startSunParameters;
        private SunParameters _endSunParameters;

        /// <summary>
        /// Seconds still left in phase CurrentTimeIndex; it counts down, and at zero or below
        /// ProcessTime moves on to the next phase.
        /// </summary>
        private float _currentSwitchTime;
        /// <summary>
        /// Timestamp, in CurrentTime units, of the last consumed time; UpdateTime leaves it
        /// unchanged when it skips a frame, so short frames add up.
        /// </summary>
        private long _lastTime;
        private float _totalSwitchTime;
        /// <summary>
        /// Sum of SwitchTime over phases with ShadowStrength above zero; GetSunRotationByGameTime
        /// divides by it to place the sun on its arc.
        /// </summary>
        private float _totalSunTime;
        /// <summary>
        /// The index one before the first shadowed phase and the last shadowed phase bound the
        /// range in which the sun follows its arc; outside it the rotation is identity.
        /// </summary>
        private int _firstSunIndex;
        private int _lastSunIndex;
        /// <summary>
        /// Last rotation written to the sun; null makes the next update snap to
        /// GetSunRotationByGameTime instead of easing toward the target.
        /// </summary>
        private Quaternion? _lastShadowRotation;

        /// <summary>
        /// Time.time * 10000 / TimeMultiplier is Time.time * 10^7, so one unit is 0.1 microsecond;
        /// both delta formulas multiply back by TimeMultiplier / 10000 to get seconds.
        /// </summary>
        private long CurrentTime
        {
            get { return (long)(Time.time / TimeMultiplier * 10000f); }
        }

        private float _switchTime = 30f;

        void Awake()
        {
            _setTimeOnLateUpdate = null;
            _isGarage = true;
            _lastTime = CurrentTime;
            CurrentTimeIndex = DefaultSunTimeIndex;
            // The clock starts at the beginning of the default phase with its full SwitchTime
            // left.
            _currentSwitchTime = SunTimes[CurrentTimeIndex].SwitchTime;
            // Length of one whole cycle, used to wrap elapsed time and the game clock.
            _totalSwitchTime = SunTimes.Aggregate(0f, (f, parameters) => f + parameters.SwitchTime);
            Shadows = false;
            _brightnessId = Shader.PropertyToID("_VehicleReflectionBrightness");
            _emissionId = Shader.PropertyToID("_EmissionBrightness");

            _sunTimesList = SunTimes.ToList();
            _totalSunTime = SunTimes.Where(i => i.ShadowStrength > 0f).Aggregate(0f, (f, parameters) => f + parameters.SwitchTime);
            _firstSunIndex = _sunTimesList.FindIndex(parameters => parameters.ShadowStrength > 0f) - 1;
            _lastSunIndex = _sunTimesList.FindLastIndex(parameters => parameters.ShadowStrength > 0f);
            
            if (Camera.main != null)
            {
                _cameraEffects = Camera.main.gameObject.GetComponent<CameraEffects>();
                _cameraEffects.Night.IsEnabled = false;
                _cameraEffects.Bloom.IsEnabled = false;
            }
            _isPlayerLoaded = false;

            ConfigHelper.ConfigApplied += ConfigHelperOnConfigApplied;
            PlayerManager.PlayerLoaded += PlayerManagerOnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded += PlayerManagerOnPlayerBeforeUnloaded;
            GameEngine.LocationNameChanged += InstanceOnLocationNameChanged;

            // Starts with garage lighting; the day cycle is applied only after a BoxCity location
            // change or a mission call.
            SetGarageTime();
        }

        private void InstanceOnLocationNameChanged(string locationName)
        {
            if (locationName == "BoxCity")
                SetCityTime();
            else
                SetGarageTime();
        }

        private void PlayerManagerOnPlayerBeforeUnloaded(Economy.Existing.Player player)
        {
            _setTimeOnLateUpdate = null;
            _isGarage = true;
            _isPlayerLoaded = false;
        }

        private void PlayerManagerOnPlayerLoaded(Economy.Existing.Player player, bool isNew)
        {
            _setTimeOnLateUpdate = null;
            _isPlayerLoaded = true;
            _isGarage = true;
            // Resets the clock to the start of the default phase without applying any lighting;
            // SetCityTime or SetCampaignMissionTime applies it later.
            CurrentTimeIndex = DefaultSunTimeIndex;
            _lastTime = CurrentTime;
            _currentSwitchTime = SunTimes[CurrentTimeIndex].SwitchTime;
        }

        private void ConfigHelperOnConfigApplied(Economy.Existing.Player player, Config config)
        {
            RealTimeToSunTimeFactor = config.GlobalVariables.EnvironmentTimeFactor;
        }
        private void OnDestroy()
        {
            ConfigHelper.ConfigApplied -= ConfigHelperOnConfigApplied;
            PlayerManager.PlayerLoaded -= PlayerManagerOnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded -= PlayerManagerOnPlayerBeforeUnloaded;
            GameEngine.LocationNameChanged -= InstanceOnLocationNameChanged;
        }

        void LateUpdate()
        {
            // Nothing advances until PlayerLoaded; PlayerBeforeUnloaded switches this off again.
            if (!_isPlayerLoaded)
                return;

            UpdateTime();

            if (HelperFunctions.IsDebugMode && Input.GetKeyUp(KeyCode.L))
            {
                SetNextTime();
            }

        }

        private void SetAmbientColor(Color color, float nightForce)
        {
            // Scene ambient moves toward white as night force rises: at 1 it is pure white, at 0
            // it is the phase colour. The night effect always gets the unblended colour.
            RenderSettings.ambientLight = Color.Lerp(color, Color.white, nightForce);
            _cameraEffects.Night.AmbientColor = color;
        }

        void UpdateTime(bool force = false)
        {
            // When an action is queued, it runs in place of advancing the clock for this frame.
            if (_setTimeOnLateUpdate != null)
            {
                _setTimeOnLateUpdate();
                return;
            }

            // Garage time stands still, and _lastTime is left alone, so the next ProcessTime uses
            // up the whole garage stretch at once.
            if (_isGarage && !force)
                return;

            
            long curTime = CurrentTime;
            // The long is divided by 10000 before the float multiply, so the delta is in seconds
            // truncated to whole milliseconds.
            float delta = (curTime - _lastTime) / 10000 * TimeMultiplier;
            // The sun only rotates when forced, or when the player vehicle has an absolute speed
            // of at least 3 and an absolute steer of at least 0.3; colours, fog and intensity
            // blend either way.
            bool speedOk = force || (WorldContainer.Instance.CurrentPlayerVehicle != null && Mathf.Abs(WorldContainer.Instance.CurrentPlayerVehicle.GetDirSpeed()) >= 3 && Mathf.Abs(WorldContainer.Instance.CurrentPlayerVehicle.GetSteer()) >= 0.3f);
            // The minimum step is a ten-thousandth of the current phase, for example 0.06 s for a
            // 600 s phase.
            float minTimeDelta = force ? 0 : _startSunParameters.SwitchTime / 10000;
            float calculatedDelta = Mathf.Clamp(delta, minTimeDelta, MaxTimeDelta) * RealTimeToSunTimeFactor * Time.timeScale;
            // A frame shorter than the minimum is skipped unless the step would finish the phase;
            // _lastTime is kept, so time builds up until a step is long enough.
            if (delta < minTimeDelta && !force && _currentSwitchTime - calculatedDelta > 0)
                return;

            delta = calculatedDelta;
            _lastTime = curTime;
            _currentSwitchTime -= delta;

            if (_currentSwitchTime > 0 && _startSunParameters != null)
            {
                // i runs from 0 to 1 across the phase: with a 600 s SwitchTime and 150 s left, i =
                // 0.75 of the way to the next phase.
                float i = 1f - Mathf.Clamp(_currentSwitchTime / _startSunParameters.SwitchTime, 0, 1);
                RenderSettings.fogColor = Color.Lerp(_startSunParameters.FogColor, _endSunParameters.FogColor, i);
                RenderSettings.fogDensity = Mathf.Lerp(_startSunParameters.FogDensity, _endSunParameters.FogDensity, i);
                Shader.SetGlobalFloat(_brightnessId, Mathf.Lerp(_startSunParameters.ReflectionIntensity, _endSunParameters.ReflectionIntensity, i));
                Shader.SetGlobalFloat(_emissionId, Mathf.Lerp(_startSunParameters.EmissionIntensity, _endSunParameters.EmissionIntensity, i));
                float nightLightForce = Mathf.Lerp(_startSunParameters.NightLightForce, _endSunParameters.NightLightForce, i);
                _cameraEffects.Night.LightForce = nightLightForce;
                Color ambient = Color.Lerp(_startSunParameters.AmbientLight, _endSunParameters.AmbientLight, i);
                SetAmbientColor(ambient, nightLightForce);
                Sun.shadowStrength = Mathf.Lerp(_startSunParameters.ShadowStrength, _endSunParameters.ShadowStrength, i);
                Sun.color = Color.Lerp(_startSunParameters.SunColor, _endSunParameters.SunColor, i);
                Sun.intensity = Mathf.Lerp(_startSunParameters.Intensity, _endSunParameters.Intensity, i);

                if (speedOk)
                {
                    var rot = Quaternion.Slerp(Quaternion.Euler(_startSunParameters.Rotation), Quaternion.Euler(_endSunParameters.Rotation), i);
                    // The first application after a reset snaps to the game-time arc.
                    if(_lastShadowRotation == null)
                        _lastShadowRotation = Sun.transform.rotation = GetSunRotationByGameTime;
                    else
                    {
                        var angle = Mathf.Abs(Quaternion.Angle(_lastShadowRotation.Value, rot));
                        // Eases toward the target by a fraction that shrinks as the gap grows: 1 -
                        // (angle/45)^(1/8), clamped to 0.05..0.3. A 5 degree gap gives about 0.24,
                        // gaps of 45 degrees or more give 0.05, and gaps up to 0.01 degree snap.
                        var q = angle <= 0.01f ? 1 : Mathf.Clamp(1 - Mathf.Sqrt(Mathf.Sqrt(Mathf.Sqrt(Mathf.Clamp01(angle / 45.0f)))), 0.05f, 0.3f);
                        _lastShadowRotation = Sun.transform.rotation = Quaternion.Slerp(_lastShadowRotation.Value, rot, q);
                    }
                }
                
            }
            else
                ProcessTime();
        }
        
        /// <summary>
        /// Seconds elapsed since the start of phase _firstSunIndex, divided by _totalSunTime, give
        /// t. The sun point moves from (-1,0,0) at t=0 through (0,0,0.25) at t=0.5 to (1,0,0) at
        /// t=1, and the result looks from (0,1,0) toward that point.
        /// </summary>
        Quaternion GetSunRotationByGameTime
        {
            get
            {
                if (CurrentTimeIndex < _firstSunIndex || CurrentTimeIndex > _lastSunIndex)
                    return Quaternion.identity;

                float currentTime = _sunTimesList.Skip(_firstSunIndex).Take(CurrentTimeIndex - _firstSunIndex + 1).Aggregate(0f, (f, parameters) => f + parameters.SwitchTime) - _currentSwitchTime;
                var needeTime = currentTime/_totalSunTime;
                var v1 = new Vector3(0, 1, 0); // arc center
                var v2 = new Vector3(-Mathf.Cos(needeTime * Mathf.PI), 0, Mathf.Sin(needeTime * Mathf.PI) * 0.25f); // sun pos at circle

                Vector3 vDirection = (v2 - v1).normalized;
                return Quaternion.LookRotation(vDirection, Vector3.Cross(vDirection, Vector3.right));
            }
        }

        /// <summary>
        /// Clears the eased rotation so the sun snaps, switches reflections to the city cubemap,
        /// then runs ProcessTime, which uses up all time since _lastTime, including time spent in
        /// the garage.
        /// </summary>
        public void SetCityTime()
        {
            _lastShadowRotation = null;
            _setTimeOnLateUpdate = null;
            _isGarage = false;
            Shader.SetGlobalTexture(EnvironmentMapName, CityEnvironmentMap);
            ProcessTime();
        }
        public void SetGarageTime()
        {
            _lastShadowRotation = null;
            _setTimeOnLateUpdate = null;
            _isGarage = true;
            TorralioLogger.Log("SetGarageTime");
            Shader.SetGlobalTexture(EnvironmentMapName, GarageEnvironmentMap);
            // Garage lighting is applied directly; the cycle's clock and phase stay as they were.
            SetTimeInstant(GarageSunParameters);
        }

        public void SetCampaignMissionTime(int sunIndex)
        {
            _lastShadowRotation = null;
            // Wraps the requested index into the phase ring and restarts that phase at full
            // length, so blending begins at i = 0.
            CurrentTimeIndex = sunIndex % SunTimes.Length;
            _lastTime = CurrentTime;
            _currentSwitchTime = SunTimes[CurrentTimeIndex].SwitchTime;
            _setTimeOnLateUpdate = null;
            _isGarage = false;
            TorralioLogger.Log("SetCampaignMissionTime: " + SunTimes[CurrentTimeIndex].Name);
            Shader.SetGlobalTexture(EnvironmentMapName, CityEnvironmentMap);
            ProcessTime();
        }

        public void SetNextTime()
        {
            _setTimeOnLateUpdate = null;
            // With no time left, the loop in ProcessTime moves to at least the next phase.
            _currentSwitchTime = 0;
            ProcessTime();
        }

        private void SetTimeInstant(SunParameters sunParameters, SunParameters nextSunParameters = null)
        {
            TorralioLogger.Log("time: " + sunParameters.Name);
            RenderSettings.fog = sunParameters.FogEnabled;
            RenderSettings.fogColor = sunParameters.FogColor;
            RenderSettings.fogDensity = sunParameters.FogDensity;
            Shader.SetGlobalFloat(_brightnessId, sunParameters.ReflectionIntensity);
            Shader.SetGlobalFloat(_emissionId, sunParameters.EmissionIntensity);
            _cameraEffects.Night.LightForce = sunParameters.NightLightForce;
            SetAmbientColor(sunParameters.AmbientLight, sunParameters.NightLightForce);
            Sun.color = sunParameters.SunColor;
            Sun.intensity = sunParameters.Intensity;
            Sun.shadowStrength = sunParameters.ShadowStrength;
            // Rotation is written here only after a reset; otherwise UpdateTime eases it.
            if(_lastShadowRotation == null)
                _lastShadowRotation = Sun.transform.rotation = GetSunRotationByGameTime;
            _night = sunParameters.Night;
            // Shadows stay on if either the current or the next phase has strength, so they can
            // fade in or out across the phase.
            Shadows = sunParameters.ShadowStrength >= Single.Epsilon || (nextSunParameters == null ? 0 : nextSunParameters.ShadowStrength) >= Single.Epsilon;
            // Likewise, the night effect stays on if either phase has night light force.
            UpdateEffects(sunParameters.NightLightForce, nextSunParameters == null ? 0 : nextSunParameters.NightLightForce);
            UpdateProjectorLights();
        }

        private void UpdateEffects(float lightForce, float nextLightForce = 0)
        {
            _cameraEffects.Bloom.IsEnabled = true;
            if (lightForce < float.Epsilon && nextLightForce < float.Epsilon)
            {
                _cameraEffects.Night.IsEnabled = false;
            }
            else
            {
                _cameraEffects.Night.IsEnabled = true;
            }

            // At quality levels below 2, bloom is kept only in the garage.
            if (QualitySettings.GetQualityLevel() < 2)
                _cameraEffects.Bloom.IsEnabled = _isGarage;

            if (_isGarage)
            {
                _cameraEffects.Bloom.ResolutionDivider = 2;
                _cameraEffects.Bloom.BlurWidth = 5.18f;
                _cameraEffects.Bloom.Intensity = 0.51f;
                _cameraEffects.Bloom.Threshhold = 0.46f;
                _cameraEffects.Bloom.BlurPasses = 2;
            }
            else
            {
                _cameraEffects.Bloom.ResolutionDivider = 4;
                _cameraEffects.Bloom.BlurWidth = 6;
                _cameraEffects.Bloom.Intensity = 0.3f;
                _cameraEffects.Bloom.Threshhold = 0.4f;
                _cameraEffects.Bloom.BlurPasses = 1;
            }
        }

        public void ProcessTime()
        {
            long curTime = CurrentTime;
            // Same tick-to-seconds conversion as in UpdateTime, but without the millisecond
            // truncation and without Time.timeScale.
            float delta = (curTime - _lastTime) * TimeMultiplier / 10000f;
            delta = Mathf.Clamp(delta, 0, MaxTimeDelta) * RealTimeToSunTimeFactor;
            _lastTime = curTime;
            _currentSwitchTime -= delta;
            // Wrapping by the cycle length keeps the loop below to about one cycle. Example with
            // four 600 s phases (2400 s), 100 s left and a 250 s delta: -150 stays -150 after %,
            // then the loop moves one phase and adds 600, leaving 450.
            _currentSwitchTime %= _totalSwitchTime;

            while (_currentSwitchTime <= 0f)
            {
                CurrentTimeIndex = (CurrentTimeIndex + 1) % SunTimes.Length;
                _currentSwitchTime += SunTimes[CurrentTimeIndex].SwitchTime;
            }
            
            // The blend target is the next phase, wrapping from the last phase back to the first.
            SetTime(SunTimes[CurrentTimeIndex], SunTimes[(CurrentTimeIndex + 1) % SunTimes.Length]);
            // A forced update skips the minimum step and the speed check, so the blended values
            // and the sun rotation apply at once.
            UpdateTime(true);
        }

        private void SetTime(SunParameters sunParameters, SunParameters nextSunParameters)
        {
            _startSunParameters = sunParameters;
            _endSunParameters = nextSunParameters;
            SetTimeInstant(_startSunParameters, _endSunParameters);
        }

        public void UpdateProjectorLights()
        {
            // Null entries in the shared list are skipped; every other light follows the current
            // phase's Night flag.
            foreach (var projectorLight in ProjectorLight.ProjectorLights)
            {
                if (projectorLight != null)
                    projectorLight.Enable(_night);
            }
        }

        private bool Shadows
        {
            get { return Sun.shadows != LightShadows.None; }
            set
            {
                if (value)
                {
                    Sun.shadows = LightShadows.Soft;
                }
                else
                {
                    Sun.shadows = LightShadows.None;
                }
            }
        }

        public bool FirstAlreadyUsed { get; set; }
    }

    /// <summary>
    /// One phase of the cycle. Its values are what the lighting shows at the phase start,
    /// SwitchTime is the phase length in scaled seconds, and a ShadowStrength above zero counts the
    /// phase toward the sun arc.
    /// </summary>
    [Serializable]
    public class SunParameters
    {

        public string Name;
        public Vector3 Rotation;
        public float Intensity;
        public Color SunColor;
        public Color AmbientLight;
        public bool FogEnabled;
        public float NightLightForce;
        public bool Night;
        public float EmissionIntensity;
        public float ShadowStrength = 1;
        public Color FogColor = Color.white;
        public float FogDensity = 0.05f;
        public float ReflectionIntensity = 1.0f;
        public float SwitchTime = 600;
    }
}
