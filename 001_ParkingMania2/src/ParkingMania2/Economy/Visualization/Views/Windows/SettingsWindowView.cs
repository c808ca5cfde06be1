using System;
using System.Linq;
using DG.Tweening;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Presenters.Windows;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Settings;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class SettingsWindowView : AbstractWindowView, ISettingsWindowView
    {
        public event Action<bool> SoundEnabledChanged;

        public event Action<bool> MusicEnabledChanged;

        public event Action<int> GraphicsQualityChanged;

        public event Action<bool> FlipControlEnabledChanged;

        public event Action<bool> AccelerometerEnabledChanged;

        public event Action<float> AccelerometerSensitivityChanged;

        public event Action<int> WheelRotateMaxAngleChanged;

        public event Action<EnumControlTypeControlWheel> WheelControlTypeChanged;

        public event Action<EnumControlTypeControlThrottle> ThrottleControlTypeChanged;

        public event Action SwitchLanguageButtonClicked;

        public event Action ControlSettingsButtonClicked;

        public event Action ResetProgressButtonClicked;

        public event Action ResetTutorialButtonClicked;

        public event Action StartConversationButtonClicked;

        public event Action ShowFaqButtonClicked;

        public event Action<bool> TrafficEnabledChanged;

        public event Action<bool> LoadConfigOnStartEnabledChanged;

        public event Action<bool> DamageEnabledChanged;
        public event Action<bool> CompleteMissionByClickEnabledChanged;

        public event Action<bool> HalfResolutionEnabledChanged;

        public event Action<bool> VehicleReflectionEnabledChanged;

        public event Action<bool> VehicleMasksEnabledChanged;

        public event Action<bool> VehicleNormalMapEnabledChanged;

        public event Action<bool> VehicleGradientEnabledChanged;

        public event Action CampaignButtonClicked;

        public event Action VisualCardsDebugButtonClicked;

        public event Action UnlockUpgradesButtonClicked;

        public event Action FinishAllMissionsButtonClicked;

        public event Action GetUpgradeCardsButtonClicked;

        [SerializeField] private ScrollSnap _scrollSnap;
        [SerializeField, Header("Realease")] private Transform _releaseRoot;
        [SerializeField] private Transform _soundControlGroup;
        [SerializeField] private Transform _gameQualityGroup;
        [SerializeField] private Transform _gameResetGroup;

        [SerializeField] private GameObject _startConversationGameObject;
        [SerializeField] private GameObject _showFAQGameObject;

        [SerializeField] private GameObject _linkDeviceButtonGameObject;
        [SerializeField] private GameObject _loadSaveFromCloudButtonGameObject;

        [SerializeField] private ScrollSnap _releaseScrollSnap;

        [SerializeField] private Toggle _soundEnableToggle;
        [SerializeField] private Toggle _musicEnableToggle;

        [SerializeField] private Toggle _flipControlToggle;

        [SerializeField] private Toggle _accelerometerEnabledToggle;
        [SerializeField] private SettingsSliderWidget _accelerometerSensitivitySliderWidget;

        [SerializeField] private Toggle _sliderWheelToggle;
        [SerializeField] private Toggle _rotateWheelToggle;
        [SerializeField] private Toggle _accelerometerWheelToggle;
        [SerializeField] private SettingsSliderWidget _wheelRotateMaxAngleSliderWidget;

        [SerializeField] private Toggle _sliderThrottleToggle;
        [SerializeField] private Toggle _forwardBackThrottleToggle;

        [SerializeField] private SettingsSliderWidget _qualitySettingsSliderWidget;

        [SerializeField] private Button _controlSettingsButton;
        [SerializeField] private Button _resetProgressButton;
        [SerializeField] private Button _resetTutorialButton;
        [SerializeField] private Button _startConversationButton;
        [SerializeField] private Button _showFAQButton;
        [SerializeField] private Button _linkDeviceButton;
        [SerializeField] private Button _loadSaveFromCloudButton;

        [SerializeField, Header("Debug")] private Transform _fadeRoot;
        [SerializeField] private Transform _debugRoot;
        [SerializeField] private ScrollSnap _debugScrollSnap;
        [SerializeField] private TextMeshProUGUI _configLabel;
        [SerializeField] private TextMeshProUGUI _versionLabel;
        [SerializeField] private Toggle _trafficEnableToggle;

        [SerializeField] private Toggle _halfResolutionEnableToggle;
        [SerializeField] private Toggle _vehicleReflectionToggle;
        [SerializeField] private Toggle _vehicleMasksToggle;
        [SerializeField] private Toggle _vehicleNormalMapToggle;
        [SerializeField] private Toggle _vehicleGradientToggle;

        [SerializeField] private Button _changeTimeButton;
        [SerializeField] private Button _clearSettingsButton;
        [SerializeField] private Button _saveButton;
        [SerializeField] private Button _updateConfigButton;
        [SerializeField] private Button _updateTestConfigButton;
        [SerializeField] private Button _updateTranslationButton;
        [SerializeField] private Button _finishAllMissionsButton;
        [SerializeField] private Button _getUpgradeCardsButton;
        [SerializeField] private Button _unlockUpgradesButton;
        [SerializeField] private Button _switchLanguageButton;
        [SerializeField] private Button _campaignButton;
        [SerializeField] private Button _visualCardsDebugButton;
        [SerializeField] private Toggle _loadConfigOnStartToggle;

        [SerializeField] private Toggle _enableVehicleDamageToggle;
        [SerializeField] private Toggle _completeMissionByClickToggle;

        private int _wheelRotateMaxAngleDelta;

        protected override IEntityPresenter CreatePresenter()
        {
            return new SettingsWindowPresenter(this);
        }

        protected override void OnIsActiveAndEnabled()
        {
            base.OnIsActiveAndEnabled();

            _scrollSnap.TargetChange += OnTargetChange;

            _soundEnableToggle.onValueChanged.AddListener(OnSoundEnableToggleChange);
            _musicEnableToggle.onValueChanged.AddListener(OnMusicEnableToggleChange);

            _qualitySettingsSliderWidget.Slider.onValueChanged.AddListener(OnQualitySettingsSliderChange);

            _flipControlToggle.onValueChanged.AddListener(OnFlipControlToggleChange);

            _accelerometerEnabledToggle.onValueChanged.AddListener(OnAccelerometerEnabledToggleChange);

            _accelerometerSensitivitySliderWidget.Slider.onValueChanged.AddListener(OnAccelerometerSensitivitySliderChange);

            _wheelRotateMaxAngleSliderWidget.Slider.onValueChanged.AddListener(OnWheelRotateMaxAngleSliderChange);

            _sliderWheelToggle.onValueChanged.AddListener(OnSliderWheelToggleChange);
            _rotateWheelToggle.onValueChanged.AddListener(OnRotateWheelToggleChange);
            _accelerometerWheelToggle.onValueChanged.AddListener(OnAccelerometerWheelToogleChange);

            _sliderThrottleToggle.onValueChanged.AddListener(OnSliderThrottleToggleChange);
            _forwardBackThrottleToggle.onValueChanged.AddListener(OnForwardBackThrottleToggleChange);

            _controlSettingsButton.onClick.AddListener(OnControlSettingsButtonClick);
            _switchLanguageButton.onClick.AddListener(OnSwitchLanguageButtonClick);
            _resetProgressButton.onClick.AddListener(OnResetProgressButtonClick);
            _resetTutorialButton.onClick.AddListener(OnResetTutorialButtonClick);
            _startConversationButton.onClick.AddListener(OnStartConversationButtonClick);
            _showFAQButton.onClick.AddListener(OnShowFAQButtonClick);
            _linkDeviceButton.onClick.AddListener(OnLinkDeviceButtonClick);
            _loadSaveFromCloudButton.onClick.AddListener(OnLoadSaveFromCloudButtonClick);

            _trafficEnableToggle.onValueChanged.AddListener(OnTrafficEnableToggleChange);
            _halfResolutionEnableToggle.onValueChanged.AddListener(OnHalfResolutionEnableToggleChange);
            _vehicleReflectionToggle.onValueChanged.AddListener(OnVehicleReflectionToggleChange);
            _vehicleMasksToggle.onValueChanged.AddListener(OnVehicleMasksToggleChange);
            _vehicleNormalMapToggle.onValueChanged.AddListener(OnVehicleNormalMapToggleChange);
            _vehicleGradientToggle.onValueChanged.AddListener(OnVehicleGradientToggleChange);
            _loadConfigOnStartToggle.onValueChanged.AddListener(OnLoadConfigOnStartEnableChanged);
            _enableVehicleDamageToggle.onValueChanged.AddListener(OnDamageEnabledChanged);
            _completeMissionByClickToggle.onValueChanged.AddListener(OnCompleteMissionByClickToggleChange);

            _saveButton.onClick.AddListener(OnSaveButtonClick);
            _updateConfigButton.onClick.AddListener(OnUpdateConfigButtonClick);
            _updateTestConfigButton.onClick.AddListener(LoadTestConfigAsync);
            _updateTranslationButton.onClick.AddListener(OnUpdateTranslationButtonClick);
            _unlockUpgradesButton.onClick.AddListener(OnUnlockUpgradesButtonClick);
            _campaignButton.onClick.AddListener(OnCampaignButtonClick);
            _visualCardsDebugButton.onClick.AddListener(OnVisualCardsDebugButtonClick);
            _changeTimeButton.onClick.AddListener(OnChangeTimeButtonClick);
            _clearSettingsButton.onClick.AddListener(OnClearSettingsButtonClick);
            _finishAllMissionsButton.onClick.AddListener(OnFinishAllMissionsButtonClick);
            _getUpgradeCardsButton.onClick.AddListener(OnGetUpgradeCardsButtonClick);

            UpdateConfigLabel();
            UpdateVersionLabel();
            UpdateWindowView();
            UpdateCloudButtons();

            ResetScroll();
        }

        protected override void OnDisable()
        {
            _scrollSnap.TargetChange -= OnTargetChange;

            _soundEnableToggle.onValueChanged.RemoveListener(OnSoundEnableToggleChange);
            _musicEnableToggle.onValueChanged.RemoveListener(OnMusicEnableToggleChange);

            _qualitySettingsSliderWidget.Slider.onValueChanged.RemoveListener(OnQualitySettingsSliderChange);

            _flipControlToggle.onValueChanged.RemoveListener(OnFlipControlToggleChange);

            _accelerometerEnabledToggle.onValueChanged.RemoveListener(OnAccelerometerEnabledToggleChange);

            _accelerometerSensitivitySliderWidget.Slider.onValueChanged.RemoveListener(OnAccelerometerSensitivitySliderChange);

            _wheelRotateMaxAngleSliderWidget.Slider.onValueChanged.RemoveListener(OnWheelRotateMaxAngleSliderChange);

            _sliderWheelToggle.onValueChanged.RemoveListener(OnSliderWheelToggleChange);
            _accelerometerWheelToggle.onValueChanged.RemoveListener(OnAccelerometerWheelToogleChange);
            _rotateWheelToggle.onValueChanged.RemoveListener(OnRotateWheelToggleChange);

            _sliderThrottleToggle.onValueChanged.RemoveListener(OnSliderThrottleToggleChange);
            _forwardBackThrottleToggle.onValueChanged.RemoveListener(OnForwardBackThrottleToggleChange);

            _controlSettingsButton.onClick.RemoveListener(OnControlSettingsButtonClick);
            _switchLanguageButton.onClick.RemoveListener(OnSwitchLanguageButtonClick);
            _resetProgressButton.onClick.RemoveListener(OnResetProgressButtonClick);
            _resetTutorialButton.onClick.RemoveListener(OnResetTutorialButtonClick);
            _startConversationButton.onClick.RemoveListener(OnStartConversationButtonClick);
            _showFAQButton.onClick.RemoveListener(OnShowFAQButtonClick);
            _linkDeviceButton.onClick.RemoveListener(OnLinkDeviceButtonClick);
            _loadSaveFromCloudButton.onClick.RemoveListener(OnLoadSaveFromCloudButtonClick);

            _trafficEnableToggle.onValueChanged.RemoveListener(OnTrafficEnableToggleChange);
            _halfResolutionEnableToggle.onValueChanged.RemoveListener(OnHalfResolutionEnableToggleChange);
            _vehicleReflectionToggle.onValueChanged.RemoveListener(OnVehicleReflectionToggleChange);
            _vehicleMasksToggle.onValueChanged.RemoveListener(OnVehicleMasksToggleChange);
            _vehicleNormalMapToggle.onValueChanged.RemoveListener(OnVehicleNormalMapToggleChange);
            _vehicleGradientToggle.onValueChanged.RemoveListener(OnVehicleGradientToggleChange);
            _loadConfigOnStartToggle.onValueChanged.RemoveListener(OnLoadConfigOnStartEnableChanged);
            _enableVehicleDamageToggle.onValueChanged.RemoveListener(OnDamageEnabledChanged);
            _completeMissionByClickToggle.onValueChanged.RemoveListener(OnCompleteMissionByClickToggleChange);

            _saveButton.onClick.RemoveListener(OnSaveButtonClick);
            _updateConfigButton.onClick.RemoveListener(OnUpdateConfigButtonClick);
            _updateTestConfigButton.onClick.RemoveListener(LoadTestConfigAsync);
            _updateTranslationButton.onClick.RemoveListener(OnUpdateTranslationButtonClick);
            _unlockUpgradesButton.onClick.RemoveListener(OnUnlockUpgradesButtonClick);
            _campaignButton.onClick.RemoveListener(OnCampaignButtonClick);
            _visualCardsDebugButton.onClick.RemoveListener(OnVisualCardsDebugButtonClick);
            _changeTimeButton.onClick.RemoveListener(OnChangeTimeButtonClick);
            _clearSettingsButton.onClick.RemoveListener(OnClearSettingsButtonClick);
            _finishAllMissionsButton.onClick.RemoveListener(OnFinishAllMissionsButtonClick);
            _getUpgradeCardsButton.onClick.RemoveListener(OnGetUpgradeCardsButtonClick);

            if (WorldContainer.Instance != null)
            {
                WorldContainer.Instance.SavePlayerState(true);
            }

            base.OnDisable();
        }

        public void SetViewState(SettingsWindowViewState state)
        {
            AnimatorStateSaver.SetTrigger(state.ToString());
            AnimatorStateSaver.UpdateAnimator();
        }

        public void SetFlipControlEnabled(bool flipControlEnabled)
        {
            _flipControlToggle.isOn = flipControlEnabled;
        }

        public void SetAccelerometerEnabled(bool accelerometerEnabled)
        {
            _accelerometerEnabledToggle.isOn = accelerometerEnabled;
        }

        public void SetAccelerometerSensitivity(float accelerometerSensitivity, float accelerometerSensitivityMin, float accelerometerSensitivityMax)
        {
            _accelerometerSensitivitySliderWidget.Slider.minValue = accelerometerSensitivityMin;
            _accelerometerSensitivitySliderWidget.Slider.maxValue = accelerometerSensitivityMax;

            _accelerometerSensitivitySliderWidget.Slider.value = accelerometerSensitivity;
            _accelerometerSensitivitySliderWidget.Slider.wholeNumbers = false;

            _accelerometerSensitivitySliderWidget.MinText.AddParameter("#NUM1#", accelerometerSensitivityMin);
            _accelerometerSensitivitySliderWidget.MinText.Localize();

            _accelerometerSensitivitySliderWidget.MaxText.AddParameter("#NUM1#", accelerometerSensitivityMax);
            _accelerometerSensitivitySliderWidget.MaxText.Localize();

            _accelerometerSensitivitySliderWidget.HandleButton.ValueText.AddParameter("#NUM1#", accelerometerSensitivity.ToString("F1"));
            _accelerometerSensitivitySliderWidget.HandleButton.ValueText.Localize();

            _accelerometerSensitivitySliderWidget.HandleButton.ValueTooltipText.AddParameter("#NUM1#", accelerometerSensitivity.ToString("F1"));
            _accelerometerSensitivitySliderWidget.HandleButton.ValueTooltipText.Localize();
        }

        public void SetWheelRotateMaxAngle(int wheelRotateMaxAngle, int wheelRotateMaxAngleMin, int wheelRotateMaxAngleMax, int wheelRotateMaxAngleDelta)
        {
            _wheelRotateMaxAngleDelta = wheelRotateMaxAngleDelta;

            _wheelRotateMaxAngleSliderWidget.Slider.minValue = ((int)((float)wheelRotateMaxAngleMin / (float)wheelRotateMaxAngleDelta));
            _wheelRotateMaxAngleSliderWidget.Slider.maxValue = ((int)((float)wheelRotateMaxAngleMax / (float)wheelRotateMaxAngleDelta));
            _wheelRotateMaxAngleSliderWidget.Slider.value = ((int)((float)wheelRotateMaxAngle / (float)wheelRotateMaxAngleDelta));
            _wheelRotateMaxAngleSliderWidget.Slider.wholeNumbers = true;

            _wheelRotateMaxAngleSliderWidget.MinText.AddParameter("#NUM1#", wheelRotateMaxAngleMin);
            _wheelRotateMaxAngleSliderWidget.MinText.Localize();

            _wheelRotateMaxAngleSliderWidget.MaxText.AddParameter("#NUM1#", wheelRotateMaxAngleMax);
            _wheelRotateMaxAngleSliderWidget.MaxText.Localize();

            _wheelRotateMaxAngleSliderWidget.HandleButton.ValueText.AddParameter("#NUM1#", wheelRotateMaxAngle);
            _wheelRotateMaxAngleSliderWidget.HandleButton.ValueText.Localize();

            _wheelRotateMaxAngleSliderWidget.HandleButton.ValueTooltipText.AddParameter("#NUM1#", wheelRotateMaxAngle);
            _wheelRotateMaxAngleSliderWidget.HandleButton.ValueTooltipText.Localize();
        }

        public void SetWheelControlType(EnumControlTypeControlWheel controlTypeControlWheel)
        {
            _sliderWheelToggle.isOn = (controlTypeControlWheel == EnumControlTypeControlWheel.Slider);
            _rotateWheelToggle.isOn = (controlTypeControlWheel == EnumControlTypeControlWheel.Rotate);
            _accelerometerWheelToggle.isOn = (controlTypeControlWheel == EnumControlTypeControlWheel.Accelerometer);

            _wheelRotateMaxAngleSliderWidget.transform.parent.gameObject.SetActive(controlTypeControlWheel == EnumControlTypeControlWheel.Rotate);
            _accelerometerSensitivitySliderWidget.transform.parent.gameObject.SetActive(controlTypeControlWheel == EnumControlTypeControlWheel.Accelerometer);
        }

        public void SetThrottleControlType(EnumControlTypeControlThrottle controlTypeControlThrottle)
        {
            _sliderThrottleToggle.isOn = (controlTypeControlThrottle == EnumControlTypeControlThrottle.Auto);
            _forwardBackThrottleToggle.isOn = (controlTypeControlThrottle == EnumControlTypeControlThrottle.ForwardBackward);
        }

        public void SetSoundEnabled(bool soundEnabled)
        {
            _soundEnableToggle.isOn = soundEnabled;
        }

        public void SetMusicEnabled(bool musicEnabled)
        {
            _musicEnableToggle.isOn = musicEnabled;
        }

        public void SetGraphicsQuality(int graphicsQuality, int graphicsQualityMin, int graphicsQualityMax)
        {
            _qualitySettingsSliderWidget.Slider.minValue = graphicsQualityMin;
            _qualitySettingsSliderWidget.Slider.maxValue = graphicsQualityMax;
            _qualitySettingsSliderWidget.Slider.value = graphicsQuality;
            _qualitySettingsSliderWidget.Slider.wholeNumbers = true;

            _qualitySettingsSliderWidget.MinText.AddParameter("#NUM1#", graphicsQualityMin);
            _qualitySettingsSliderWidget.MinText.Localize();

            _qualitySettingsSliderWidget.MaxText.AddParameter("#NUM1#", graphicsQualityMax);
            _qualitySettingsSliderWidget.MaxText.Localize();

            _qualitySettingsSliderWidget.HandleButton.ValueText.AddParameter("#NUM1#", graphicsQuality);
            _qualitySettingsSliderWidget.HandleButton.ValueText.Localize();
        }

        public void SetLoadConfigOnStartEnabled(bool loadConfigOnStartEnabled)
        {
            _loadConfigOnStartToggle.isOn = loadConfigOnStartEnabled;
        }


        public void SetVehicleDamageEnabled(bool vehicleDamageEnabled)
        {
            _enableVehicleDamageToggle.isOn = vehicleDamageEnabled;
        }

        public void SetCompleteMissionByClickEnabled(bool completeMissionByClickEnabled)
        {
            _completeMissionByClickToggle.isOn = completeMissionByClickEnabled;
        }

        public void SetHalfResolutionEnabled(bool halfResolutionEnabled)
        {
            _halfResolutionEnableToggle.isOn = halfResolutionEnabled;
        }

        public void SetVehicleReflectionEnabled(bool vehicleReflectionEnabled)
        {
            _vehicleReflectionToggle.isOn = vehicleReflectionEnabled;
        }

        public void SetVehicleMasksEnabled(bool vehicleMasksEnabled)
        {
            _vehicleMasksToggle.isOn = vehicleMasksEnabled;
        }

        public void SetVehicleNormalMapEnabled(bool vehicleNormalMapEnabled)
        {
            _vehicleNormalMapToggle.isOn = vehicleNormalMapEnabled;
        }

        public void SetVehicleGradientEnabled(bool vehicleGradientEnabled)
        {
            _vehicleGradientToggle.isOn = vehicleGradientEnabled;
        }

        public void SetTrafficEnabled(bool trafficEnabled)
        {
            _trafficEnableToggle.isOn = trafficEnabled;
        }

        private void UpdateVersionLabel()
        {
            _versionLabel.text = $"{Application.version}";
        }

        private void ResetScroll()
        {
            ResetScroll(_releaseScrollSnap.ScrollRect);
            ResetScroll(_debugScrollSnap.ScrollRect);
            ResetScroll(_scrollSnap.ScrollRect);
            _scrollSnap.Target = _releaseRoot;
        }

        private void ResetScroll(ScrollRect scrollRect)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);

            if (scrollRect.vertical)
            {
                scrollRect.verticalNormalizedPosition = 1f;;
            }

            if (scrollRect.horizontal)
            {
                scrollRect.horizontalNormalizedPosition = 0;
            }
        }

        private void UpdateWindowView()
        {
            var isDebugMode = HelperFunctions.IsDebugMode;
            var isInGameMode = GameInfo.IsInGame;

            _scrollSnap.enabled = isDebugMode;
            _scrollSnap.ScrollRect.enabled = isDebugMode;
            _debugRoot.gameObject.SetActive(isDebugMode);
            _soundControlGroup.gameObject.SetActive(true);
            _soundControlGroup.gameObject.SetActive(true);
            _gameResetGroup.gameObject.SetActive(!isInGameMode);
        }

        private void UpdateCloudButtons()
        {
            _linkDeviceButtonGameObject.SetActive(!AmazonMobileAnalytics.Instance.CanSavePlayer);
            _loadSaveFromCloudButtonGameObject.SetActive(AmazonMobileAnalytics.Instance.CanSavePlayer);
        }

        private void UpdateConfigLabel(string state = "", Color? color = null)
        {
            if (ConfigHelper.LastSuccessConfig != null)
            {
                var date = ConfigHelper.LastSuccessConfig.LoadingDate.ToString(System.Globalization.CultureInfo.CurrentUICulture);
                _configLabel.text = $"config date: {date}\n{state}";
                _configLabel.color = (color ?? Color.white);

                _startConversationGameObject.SetActive(ConfigHelper.LastSuccessConfig.ConfigInfo.HelpshiftShowConversationEnabled);
                _showFAQGameObject.SetActive(ConfigHelper.LastSuccessConfig.ConfigInfo.HelpshiftShowFAQEnabled);
            }
            else
            {
                _configLabel.text = $"{"No valid config applied"}\n{state}";
                _configLabel.color = (color ?? Color.red);
            }
        }

        private void LoadConfigAsync()
        {
            LoadConfigAsync(ConfigManager.GetConfigLink());
        }

        private void LoadTestConfigAsync()
        {
            LoadConfigAsync(@"http://testcfg.example:8080/pm2extend/CONFIG_DOCUMENT_ID/configTest/config");
        }

        private void LoadConfigAsync(string configLink)
        {
            _fadeRoot.gameObject.SetActive(true);
            UpdateConfigLabel("Loading...Config...", Color.white);

            ObservableWWW.Get(configLink)
                .Timeout(TimeSpan.FromSeconds(20f), Scheduler.MainThreadDateTimeUtc)
                .ObserveOnMainThread()
                .Subscribe(json =>
                {
                    Config.Config config;
                    try
                    {
                        config = ConfigManager.LoadConfigFromJson(json);
                    }
                    catch (Exception ex)
                    {
                        TorralioLogger.Exception(ex);
                        UpdateConfigLabel("Error: config not parsed", Color.red);
                        _fadeRoot.gameObject.SetActive(false);
                        return;
                    }

                    if (config != null)
                    {
                        try
                        {
                            var result = ConfigHelper.Apply(config);

                            if (result)
                            {
                                UpdateConfigLabel("Success", Color.green);

                                ConfigManager.ConfigContainer.Data = config;
                                ConfigManager.ConfigContainer.ModifyDate = DateTime.Now;
                                ConfigManager.ConfigContainer.Save();
                            }
                            else
                            {
                                UpdateConfigLabel("Already updated", Color.white);
                            }
                        }
                        catch (Exception ex)
                        {
                            ConfigHelper.LastSuccessConfig = null;
                            PlayerManager.Destroy();
                            _fadeRoot.gameObject.SetActive(false);
                            UpdateConfigLabel($"Error: {ex.Message}", Color.red);
                            TorralioLogger.Exception(ex);
                            return;
                        }

                        _fadeRoot.gameObject.SetActive(false);
                    }
                }, ex =>
                {
                    TorralioLogger.Exception(ex);
                    UpdateConfigLabel($"Error: {ex.Message}", Color.red);
                    _fadeRoot.gameObject.SetActive(false);
                });
        }

        private void LoadTranslationAsync()
        {
            _fadeRoot.gameObject.SetActive(true);
            UpdateConfigLabel("Loading...Translation...", Color.white);

            ObservableWWW.Get(ConfigManager.DELTA_TRANSLATION_LINK)
                .Timeout(TimeSpan.FromSeconds(20f), Scheduler.MainThreadDateTimeUtc)
                .ObserveOnMainThread()
                .Subscribe(json =>
                {
                    var delta = Localization.Instance.ParseDeltaFromJson(json, true);
                    Localization.Instance.ApplyDelta(delta);

                    EntityContainer.Instance.PersistanceService.Save("languages_delta", delta.Values.ToArray(), false);

                    UpdateConfigLabel("Success", Color.green);
                    _fadeRoot.gameObject.SetActive(false);
                }, ex =>
                {
                    TorralioLogger.Exception(ex);
                    UpdateConfigLabel($"Error: {ex.Message}", Color.red);
                    _fadeRoot.gameObject.SetActive(false);
                });
        }

        private void LoadSaveFromCloud(bool fromLink = false)
        {
            if (GameInfo.IsInGame)
            {
                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(DialogsKeyBuilder.BuildOnlyInGarageKey(fromLink)));
            }
            else
            {
                LoadPlayerWithCompare(UpdateCloudButtons);
            }
        }

        private static IDisposable _loadDisposable;

        public static void LoadPlayerWithCompare(Action onComplete = null)
        {
            if (_loadDisposable != null)
            {
                GameEventSystem.Instance.AddEvent(new DestroyDialogControlEvent(DialogType.CompareSave));
                _loadDisposable.Dispose();
                _loadDisposable = null;
            }

            var compareEntity = new CompareSaveEntity();
            compareEntity.Register(EntityContainer.Instance);
            compareEntity.Initialize();
            compareEntity.LocalPlayerMetaInfo = PlayerMetaInfo.BuildMetaInfo(PlayerManager.Instance.Player);

            GameEventSystem.Instance.AddEvent(new ShowCompareSaveDialogControlEvent(CompareSaveDialogViewState.LoadSaveWithFade, compareEntity));

            _loadDisposable = AmazonMobileAnalytics.Instance.AuthenticateAndLoad()
                .Timeout(TimeSpan.FromSeconds(20f), Scheduler.MainThreadDateTimeUtc)
                .First(result => result != null)
                .ObserveOnMainThread()
                .Subscribe(result =>
                {
                    compareEntity.RemotePlayerInfo = result;

                    switch (result.LoadResult)
                    {
                        case CloudLoadResult.Success:
                        case CloudLoadResult.AnotherDevice:
                            GameEventSystem.Instance.AddEvent(new ShowCompareSaveDialogControlEvent(CompareSaveDialogViewState.ChooseSave, compareEntity));
                            break;
                        case CloudLoadResult.HigherSaveVersion:
                            AmazonMobileAnalytics.Instance.SaveToCloud = false;
                            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
                            GameEventSystem.Instance.AddEvent(new ShowWarningDialogControlEvent(WarningDialogViewState.HigherSaveVersion, DialogType.Warning));
                            break;
                        case CloudLoadResult.DataNotLoaded:
                            AmazonMobileAnalytics.Instance.SaveToCloud = false;
                            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
                            GameEventSystem.Instance.AddEvent(new ShowWarningDialogControlEvent(WarningDialogViewState.DataNotLoaded, DialogType.Warning));
                            break;
                        case CloudLoadResult.NotAuthenticated:
                            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
                            GameEventSystem.Instance.AddEvent(new ShowWarningDialogControlEvent(WarningDialogViewState.NotAuthenticated, DialogType.Warning));
                            break;
                        case CloudLoadResult.NoDataExists:
                            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
                            GameEventSystem.Instance.AddEvent(new ShowWarningDialogControlEvent(WarningDialogViewState.NoDataExists, DialogType.Warning));
                            break;
                        case CloudLoadResult.SaveCorrupted:
                            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
                            GameEventSystem.Instance.AddEvent(new ShowWarningDialogControlEvent(WarningDialogViewState.SaveCorrupted, DialogType.Warning));
                            break;
                        default:
                            AmazonMobileAnalytics.Instance.SaveToCloud = false;
                            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
                            break;
                    }

                    if (onComplete != null)
                    {
                        try
                        {
                            onComplete();
                        }
                        catch
                        {
                        }
                    }

                    if (_loadDisposable != null)
                    {
                        _loadDisposable.Dispose();
                        _loadDisposable = null;
                    }
                }, ex =>
                {
                    TorralioLogger.Exception("Load player on click: completed with exeption", ex);
                    GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
                    GameEventSystem.Instance.AddEvent(new ShowWarningDialogControlEvent(WarningDialogViewState.NotAuthenticated, DialogType.Warning));
                    AmazonMobileAnalytics.Instance.SaveToCloud = false;

                    if (onComplete != null)
                    {
                        try
                        {
                            onComplete();
                        }
                        catch
                        {
                        }
                    }

                    if (_loadDisposable != null)
                    {
                        _loadDisposable.Dispose();
                        _loadDisposable = null;
                    }
                });
        }

        public static string GetVersion()
        {
            string version = Application.version;
            string product = string.Empty;

#if IOS || UNITY_IPHONE
                product = "UnityCloud ";
#endif

            string bundleVerz = string.Empty;

#if UNITY_ANDROID
                bundleVerz = "mono ";
#endif
            bundleVerz += SystemInfo.graphicsDeviceType + " ";

            return SystemInfo.deviceName + " " +
                product +
                (Debug.isDebugBuild ? "debug" : "release") + " " +
                "version: " + version + " " +
                "runtime: " + bundleVerz + Application.unityVersion;
        }

        public static string GetPlatform()
        {
            return IntPtr.Size == 8 ? "x64" : "x86";
        }

        public static string GetResolution()
        {
            Resolution res = Screen.currentResolution;
            return res.width + "x" + Screen.currentResolution.height;
        }

        private void OnFlipControlToggleChange(bool value)
        {
            if (FlipControlEnabledChanged != null)
            {
                FlipControlEnabledChanged(value);
            }
        }

        private void OnAccelerometerEnabledToggleChange(bool value)
        {
            if (AccelerometerEnabledChanged != null)
            {
                AccelerometerEnabledChanged(value);
            }
        }

        private void OnAccelerometerSensitivitySliderChange(float value)
        {
            if (AccelerometerSensitivityChanged != null)
            {
                AccelerometerSensitivityChanged(value);
            }
        }

        private void OnWheelRotateMaxAngleSliderChange(float value)
        {
            if (WheelRotateMaxAngleChanged != null)
            {
                WheelRotateMaxAngleChanged((int)value * _wheelRotateMaxAngleDelta);
            }
        }

        private void OnSliderWheelToggleChange(bool value)
        {
            if (value && WheelControlTypeChanged != null)
            {
                WheelControlTypeChanged(EnumControlTypeControlWheel.Slider);
            }
        }

        private void OnRotateWheelToggleChange(bool value)
        {
            if (value && WheelControlTypeChanged != null)
            {
                WheelControlTypeChanged(EnumControlTypeControlWheel.Rotate);
            }
        }

        private void OnAccelerometerWheelToogleChange(bool value)
        {
            if (value && WheelControlTypeChanged != null)
            {
                WheelControlTypeChanged(EnumControlTypeControlWheel.Accelerometer);
            }
        }

        private void OnSliderThrottleToggleChange(bool value)
        {
            var throttleType = value ? EnumControlTypeControlThrottle.Auto : EnumControlTypeControlThrottle.ForwardBackward;

            if (ThrottleControlTypeChanged != null)
            {
                ThrottleControlTypeChanged(throttleType);
            }
        }

        private void OnForwardBackThrottleToggleChange(bool value)
        {
            var throttleType = value ? EnumControlTypeControlThrottle.ForwardBackward : EnumControlTypeControlThrottle.Auto;

            if (ThrottleControlTypeChanged != null)
            {
                ThrottleControlTypeChanged(throttleType);
            }
        }

        private void OnSoundEnableToggleChange(bool value)
        {
            if (SoundEnabledChanged != null)
            {
                SoundEnabledChanged(value);
            }
        }

        private void OnMusicEnableToggleChange(bool value)
        {
            if (MusicEnabledChanged != null)
            {
                MusicEnabledChanged(value);
            }
        }

        private void OnQualitySettingsSliderChange(float value)
        {
            if (GraphicsQualityChanged != null)
            {
                GraphicsQualityChanged((int)value);
            }
        }

        private void OnResetProgressButtonClick()
        {
            if (ResetProgressButtonClicked != null)
            {
                ResetProgressButtonClicked();
            }
        }

        private void OnResetTutorialButtonClick()
        {
            if (ResetTutorialButtonClicked != null)
            {
                ResetTutorialButtonClicked();
            }
        }

        private void OnStartConversationButtonClick()
        {
            if (StartConversationButtonClicked != null)
            {
                StartConversationButtonClicked();
            }
        }

        private void OnShowFAQButtonClick()
        {
            if (ShowFaqButtonClicked != null)
            {
                ShowFaqButtonClicked();
            }
        }

        private void OnControlSettingsButtonClick()
        {
            if (ControlSettingsButtonClicked != null)
            {
                ControlSettingsButtonClicked();
            }
        }

        private void OnSwitchLanguageButtonClick()
        {
            if (SwitchLanguageButtonClicked != null)
            {
                SwitchLanguageButtonClicked();
            }
        }

        private void OnCampaignButtonClick()
        {
            if (CampaignButtonClicked != null)
            {
                CampaignButtonClicked();
            }
        }

        private void OnVisualCardsDebugButtonClick()
        {
            if (VisualCardsDebugButtonClicked != null)
            {
                VisualCardsDebugButtonClicked();
            }
        }

        private void OnLoadConfigOnStartEnableChanged(bool value)
        {
            if (LoadConfigOnStartEnabledChanged != null)
            {
                LoadConfigOnStartEnabledChanged(value);
            }
        }

        private void OnDamageEnabledChanged(bool value)
        {
            if (DamageEnabledChanged != null)
            {
                DamageEnabledChanged(value);
            }
        }

        private void OnCompleteMissionByClickToggleChange(bool value)
        {
            if (CompleteMissionByClickEnabledChanged != null)
            {
                CompleteMissionByClickEnabledChanged(value);
            }
        }

        private void OnHalfResolutionEnableToggleChange(bool value)
        {
            if (HalfResolutionEnabledChanged != null)
            {
                HalfResolutionEnabledChanged(value);
            }
        }

        private void OnVehicleReflectionToggleChange(bool value)
        {
            if (VehicleReflectionEnabledChanged != null)
            {
                VehicleReflectionEnabledChanged(value);
            }
        }

        private void OnVehicleMasksToggleChange(bool value)
        {
            if (VehicleMasksEnabledChanged != null)
            {
                VehicleMasksEnabledChanged(value);
            }
        }

        private void OnVehicleNormalMapToggleChange(bool value)
        {
            if (VehicleNormalMapEnabledChanged != null)
            {
                VehicleNormalMapEnabledChanged(value);
            }
        }

        private void OnVehicleGradientToggleChange(bool value)
        {
            if (VehicleGradientEnabledChanged != null)
            {
                VehicleGradientEnabledChanged(value);
            }
        }

        private void OnFinishAllMissionsButtonClick()
        {
            if (FinishAllMissionsButtonClicked != null)
            {
                FinishAllMissionsButtonClicked();
            }
        }

        private void OnGetUpgradeCardsButtonClick()
        {
            if (GetUpgradeCardsButtonClicked != null)
            {
                GetUpgradeCardsButtonClicked();
            }
        }

        private void OnTargetChange(Transform targetTransform, int index)
        {
            _releaseScrollSnap.FocusTarget(_releaseScrollSnap.ScrollRect.content.GetChild(0), ScrollSnapFocusType.Lerp);
            _debugScrollSnap.FocusTarget(_debugScrollSnap.ScrollRect.content.GetChild(0), ScrollSnapFocusType.Lerp);
        }

        private void OnSaveButtonClick()
        {
            WorldContainer.Instance.SavePlayerState(false);
            UpdateConfigLabel();
        }

        private void OnUpdateConfigButtonClick()
        {
            if (PlayerManager.SelectedVehicleSaleInfo.IsAnyActiveMission)
            {
                GameEventSystem.Instance.AddEvent(new BackButtonClickEvent());
            }

            LoadConfigAsync();
        }

        private void OnUpdateTranslationButtonClick()
        {
            LoadTranslationAsync();
        }

        private void OnUnlockUpgradesButtonClick()
        {
            if (UnlockUpgradesButtonClicked != null)
            {
                UnlockUpgradesButtonClicked();
            }
        }

        private void OnTrafficEnableToggleChange(bool value)
        {
            if (TrafficEnabledChanged != null)
            {
                TrafficEnabledChanged(value);
            }
        }

        private void OnChangeTimeButtonClick()
        {
            if (GameEngine.Instance.EnvironmentManager != null)
            {
                GameEngine.Instance.EnvironmentManager.SetNextTime();
            }
        }

        private void OnClearSettingsButtonClick()
        {
            PlayerManager.ClearSettings();
        }

        private void OnLinkDeviceButtonClick()
        {
            LoadSaveFromCloud(true);
        }

        private void OnLoadSaveFromCloudButtonClick()
        {
            LoadSaveFromCloud();
        }
    }
}
