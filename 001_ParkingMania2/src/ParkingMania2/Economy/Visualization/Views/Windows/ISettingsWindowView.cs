/*
 * Declares the settings window as a two-way contract. Events report each user change or button
 * press to the listener, and Set methods push current values back into the controls. Accelerometer
 * sensitivity, wheel angle and graphics quality arrive together with their allowed limits, so each
 * range comes with its value. SetViewState switches between the states of SettingsWindowViewState.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Settings;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public interface ISettingsWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
    {
        /// <summary>
        /// Typed events carry the new value chosen in the control, while bare Action events report
        /// a button press with no data.
        /// </summary>
        event System.Action<bool> SoundEnabledChanged;

        event System.Action<bool> MusicEnabledChanged;

        event System.Action<int> GraphicsQualityChanged;

        event System.Action<bool> FlipControlEnabledChanged;

        event System.Action<bool> AccelerometerEnabledChanged;

        event System.Action<float> AccelerometerSensitivityChanged;

        event System.Action<int> WheelRotateMaxAngleChanged;

        event System.Action<EnumControlTypeControlWheel> WheelControlTypeChanged;

        event System.Action<EnumControlTypeControlThrottle> ThrottleControlTypeChanged;

        event System.Action ControlSettingsButtonClicked;

        event System.Action SwitchLanguageButtonClicked;

        event System.Action ResetProgressButtonClicked;

        event System.Action ResetTutorialButtonClicked;

        event System.Action StartConversationButtonClicked;

        event System.Action ShowFaqButtonClicked;

        /// <summary>
        /// Traffic, config loading, damage, completing a mission by click, half resolution and the
        /// vehicle rendering toggles each report their new bool state.
        /// </summary>
        event System.Action<bool> TrafficEnabledChanged;

        event System.Action<bool> LoadConfigOnStartEnabledChanged;

        event System.Action<bool> DamageEnabledChanged;

        event System.Action<bool> CompleteMissionByClickEnabledChanged;

        event System.Action<bool> HalfResolutionEnabledChanged;

        event System.Action<bool> VehicleReflectionEnabledChanged;

        event System.Action<bool> VehicleMasksEnabledChanged;

        event System.Action<bool> VehicleNormalMapEnabledChanged;

        event System.Action<bool> VehicleGradientEnabledChanged;

        /// <summary>
        /// The remaining button events, from campaign to upgrade cards, carry no payload.
        /// </summary>
        event System.Action CampaignButtonClicked;

        event System.Action VisualCardsDebugButtonClicked;

        event System.Action UnlockUpgradesButtonClicked;

        event System.Action FinishAllMissionsButtonClicked;

        event System.Action GetUpgradeCardsButtonClicked;

        void SetViewState(SettingsWindowViewState state);

        void SetFlipControlEnabled(bool flipControlEnabled);

        void SetAccelerometerEnabled(bool accelerometerEnabled);

        /// <summary>
        /// Passes the current value with its minimum and maximum, for example 1.5 within 0.5 to 3,
        /// so a control can place the value inside its range.
        /// </summary>
        void SetAccelerometerSensitivity(float accelerometerSensitivity, float accelerometerSensitivityMin,
            float accelerometerSensitivityMax);

        /// <summary>
        /// Unlike the other range setters, this one also passes a fourth value,
        /// wheelRotateMaxAngleDelta, beside the current, minimum and maximum angle.
        /// </summary>
        void SetWheelRotateMaxAngle(int wheelRotateMaxAngle, int wheelRotateMaxAngleMin, int wheelRotateMaxAngleMax,
            int wheelRotateMaxAngleDelta);

        void SetWheelControlType(EnumControlTypeControlWheel controlTypeControlWheel);

        void SetThrottleControlType(EnumControlTypeControlThrottle controlTypeControlThrottle);

        void SetSoundEnabled(bool soundEnabled);

        void SetMusicEnabled(bool musicEnabled);

        /// <summary>
        /// Graphics quality is an int level given with its minimum and maximum, and
        /// GraphicsQualityChanged reports the new int back.
        /// </summary>
        void SetGraphicsQuality(int graphicsQuality, int graphicsQualityMin, int graphicsQualityMax);

        void SetLoadConfigOnStartEnabled(bool loadConfigOnStartEnabled);

        void SetVehicleDamageEnabled(bool vehicleDamageEnabled);

        void SetCompleteMissionByClickEnabled(bool completeMissionByClickEnabled);

        void SetHalfResolutionEnabled(bool halfResolutionEnabled);

        void SetVehicleReflectionEnabled(bool vehicleReflectionEnabled);

        void SetVehicleMasksEnabled(bool vehicleMasksEnabled);

        void SetVehicleNormalMapEnabled(bool vehicleNormalMapEnabled);

        void SetVehicleGradientEnabled(bool vehicleGradientEnabled);

        void SetTrafficEnabled(bool trafficEnabled);
    }
}
