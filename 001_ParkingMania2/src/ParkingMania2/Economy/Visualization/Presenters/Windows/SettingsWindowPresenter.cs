/*
 * Binds the settings window view to the game settings held by PlayerManager in both directions. It
 * also routes the window's buttons to game events, to the help manager and to a set of debug
 * actions. When subscribed, handlers attach to the current settings object, to its
 * ControlVehicleSettings and ShaderSettings parts, and to the view; UnsubscribeEvents detaches the
 * same set. If the settings object is replaced, OnSettingsLoaded moves the model handlers from the
 * old object to the new one. Model handlers reread values from PlayerManager.Settings and push
 * them to the view, while view handlers write values straight into the settings, and the debug
 * buttons edit the player's garage, inventory and campaign directly.
 */
using System;
using System.Linq;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Settings;
using ParkingMania2.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	/// <summary>
	/// Presenter for the settings window: it keeps the view's controls in step with
	/// PlayerManager.Settings and reacts to the window's buttons. The Player passed in by the base
	/// class is used for the debug actions, but the settings themselves are always read through the
	/// static PlayerManager.Settings, not from the model.
	/// </summary>
	public class SettingsWindowPresenter : AbstractWindowPresenter<ISettingsWindowView>
	{
		/// <summary>
		/// Adds no state of its own; the view is handed to the base presenter, which exposes it as
		/// _view.
		/// </summary>
		public SettingsWindowPresenter (ISettingsWindowView view) : base (view)
		{
		}

		/// <summary>
		/// Pushes every setting into the view once, after the base class has set its own fields.
		/// The numeric setters also pass their bounds: sensitivity 1 to 4, wheel angle 360 to 1080
		/// with an extra 180, and graphics quality 0 to 6. The change handlers further down pass
		/// the same literals again, so a change to a bound must be made in both places or the
		/// slider will differ between first display and later updates.
		/// </summary>
		protected override void SetViewFields(Player model)
		{
			base.SetViewFields(model);

			_view.SetFlipControlEnabled(PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabled);
			_view.SetAccelerometerEnabled(PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabled);
			_view.SetAccelerometerSensitivity(PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivity, 
				1,
				4);
			_view.SetWheelRotateMaxAngle(PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngle,
				360,
				1080,
				180);
			_view.SetWheelControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel);
			_view.SetThrottleControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlThrottle);
			_view.SetGraphicsQuality(PlayerManager.Settings.GraphicsQuality, 0, 6);
			_view.SetMusicEnabled(PlayerManager.Settings.MusicEnabled);
			_view.SetSoundEnabled(PlayerManager.Settings.SoundEnabled);
			_view.SetTrafficEnabled(PlayerManager.Settings.TrafficEnabled);
			_view.SetLoadConfigOnStartEnabled(PlayerManager.Settings.LoadConfigOnStart);
            _view.SetVehicleDamageEnabled(PlayerManager.Settings.VehicleDamageEnabled);
            _view.SetCompleteMissionByClickEnabled(PlayerManager.Settings.CompleteMissionByClick);
		    _view.SetHalfResolutionEnabled(PlayerManager.Settings.HalfResolutionEnabled);
		    _view.SetVehicleReflectionEnabled(PlayerManager.Settings.ShaderSettings.VehicleReflectionEnabled);
		    _view.SetVehicleMasksEnabled(PlayerManager.Settings.ShaderSettings.VehicleMasksEnabled);
		    _view.SetVehicleNormalMapEnabled(PlayerManager.Settings.ShaderSettings.VehicleNormalMapEnabled);
		    _view.SetVehicleGradientEnabled(PlayerManager.Settings.ShaderSettings.VehicleGradientEnabled);
		}

		/// <summary>
		/// Base subscriptions run first, then the model events, then the view events. The model
		/// handlers attach to whatever object PlayerManager.Settings returns at this moment; a
		/// later replacement of that object is followed through OnSettingsLoaded, which is why
		/// SettingsLoaded is subscribed here as well.
		/// </summary>
		protected override void SubscribeEvents(Player model, ISettingsWindowView view)
		{
			base.SubscribeEvents(model, view);

			// Needed so the handlers below can be moved when a new GameSettings object is loaded;
			// without it they would stay on the discarded object and the window would stop
			// reacting to setting changes.
			PlayerManager.SettingsLoaded += OnSettingsLoaded;
			PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabledChanged += OnModelFlipControlEnabledChanged;
			PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabledChanged += OnModelAccelerometerEnabledChanged;
			PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivityChanged +=
				OnModelAccelerometerSensitivityChanged;
			PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngleChanged += OnModelWheelRotateMaxAngleChanged;
			PlayerManager.Settings.ControlVehicleSettings.WheelControlTypeChanged += OnModelWheelControlTypeChanged;
			PlayerManager.Settings.ControlVehicleSettings.ThrottleControlTypeChanged += OnModelThrottleControlTypeChanged;
			PlayerManager.Settings.SoundEnabledChanged += OnModelSoundEnabledChanged;
			PlayerManager.Settings.MusicEnabledChanged += OnModelMusicEnabledChanged;
			PlayerManager.Settings.GraphicsQualityChanged += OnModelGraphicsQualityChanged;
			PlayerManager.Settings.TrafficEnabledChanged += OnModelTrafficEnabledChanged;
			PlayerManager.Settings.LoadConfigOnStartChanged += OnModelLoadConfigOnStartEnabledChanged;
            PlayerManager.Settings.VehicleDamageEnabledChanged += OnModelVehicleDamageEnabledChanged;
            PlayerManager.Settings.CompleteMissionByClickChanged += OnModelCompleteMissionByClickEnabledChanged;
		    PlayerManager.Settings.HalfResolutionEnabledChanged += OnModelSettingsHalfResolutionEnabledChanged;
		    PlayerManager.Settings.ShaderSettings.VehicleReflectionChanged += OnModelVehicleReflectionEnabledChanged;
		    PlayerManager.Settings.ShaderSettings.VehicleMasksChanged += OnModelVehicleMasksEnabledChanged;
		    PlayerManager.Settings.ShaderSettings.VehicleNormalMapChanged += OnModelVehicleNormalMapEnabledChanged;
		    PlayerManager.Settings.ShaderSettings.VehicleGradientChanged += OnModelVehicleGradientEnabledChanged;

			// View events: toggles and sliders write into the settings, and buttons fire events or
			// run debug actions. Each handler added here has a matching removal in
			// UnsubscribeEvents, and the two lists must stay paired or handlers will pile up when
			// the window is subscribed again.
			_view.FlipControlEnabledChanged += OnViewFlipControlEnabledChanged;
			_view.AccelerometerEnabledChanged += OnViewAccelerometerEnabledChanged;
			_view.AccelerometerSensitivityChanged += OnViewAccelerometerSensitivityChanged;
			_view.WheelRotateMaxAngleChanged += OnViewWheelRotateMaxAngleChanged;
			_view.WheelControlTypeChanged += OnViewWheelControlTypeChanged;
			_view.ThrottleControlTypeChanged += OnViewThrottleControlTypeChanged;
			_view.ControlSettingsButtonClicked += OnViewControlSettingsButtonClicked;
			_view.SoundEnabledChanged += OnViewSoundEnabledChanged;
			_view.MusicEnabledChanged += OnViewMusicEnabledChanged;
			_view.GraphicsQualityChanged += OnViewGraphicsQualityChanged;

			_view.ResetProgressButtonClicked += OnResetProgressButtonClicked;
			_view.ResetTutorialButtonClicked += OnResetTutorialButtonClicked;

			_view.StartConversationButtonClicked += OnStartConversationButtonClicked;
			_view.ShowFaqButtonClicked += OnShowFaqButtonClicked;

			_view.TrafficEnabledChanged += OnViewTrafficEnabledChanged;
			_view.LoadConfigOnStartEnabledChanged += OnViewLoadConfigOnStartEnabledChanged;
            _view.DamageEnabledChanged += OnViewDamageEnabledChanged;
            _view.CompleteMissionByClickEnabledChanged += OnViewCompleteMissionByClickEnabledChanged;
            _view.HalfResolutionEnabledChanged += OnViewHalfResolutionEnabledChanged;
		    _view.VehicleReflectionEnabledChanged += OnViewVehicleReflectionEnabledChanged;
		    _view.VehicleMasksEnabledChanged += OnViewVehicleMasksEnabledChanged;
		    _view.VehicleNormalMapEnabledChanged += OnViewVehicleNormalMapEnabledChanged;
		    _view.VehicleGradientEnabledChanged += OnViewVehicleGradientEnabledChanged;
			_view.SwitchLanguageButtonClicked += OnSwitchLanguageButtonClicked;
			_view.CampaignButtonClicked += OnCampaignButtonClicked;
			_view.VisualCardsDebugButtonClicked += OnVisualCardsDebugButtonClicked;
			_view.UnlockUpgradesButtonClicked += OnUnlockUpgradesButtonClicked;
			_view.FinishAllMissionsButtonClicked += OnViewFinishAllMissionsButtonClicked;
			_view.GetUpgradeCardsButtonClicked += OnViewGetUpgradeCardsButtonClicked;
		}

		/// <summary>
		/// Mirror of SubscribeEvents in reverse order: this presenter's handlers are removed first
		/// and the base class is called last. It detaches from the current PlayerManager.Settings,
		/// which is the right object because OnSettingsLoaded has already moved the handlers onto
		/// any replacement.
		/// </summary>
		protected override void UnsubscribeEvents(Player model, ISettingsWindowView view)
		
        {
			PlayerManager.SettingsLoaded -= OnSettingsLoaded;
			PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabledChanged -= OnModelFlipControlEnabledChanged;
			PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabledChanged -= OnModelAccelerometerEnabledChanged;
			PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivityChanged -=
				OnModelAccelerometerSensitivityChanged;
			PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngleChanged -= OnModelWheelRotateMaxAngleChanged;
			PlayerManager.Settings.ControlVehicleSettings.WheelControlTypeChanged -= OnModelWheelControlTypeChanged;
			PlayerManager.Settings.ControlVehicleSettings.ThrottleControlTypeChanged -= OnModelThrottleControlTypeChanged;
			PlayerManager.Settings.SoundEnabledChanged -= OnModelSoundEnabledChanged;
			PlayerManager.Settings.MusicEnabledChanged -= OnModelMusicEnabledChanged;
			PlayerManager.Settings.GraphicsQualityChanged -= OnModelGraphicsQualityChanged;
			PlayerManager.Settings.TrafficEnabledChanged -= OnModelTrafficEnabledChanged;
			PlayerManager.Settings.LoadConfigOnStartChanged -= OnModelLoadConfigOnStartEnabledChanged;
            PlayerManager.Settings.VehicleDamageEnabledChanged -= OnModelVehicleDamageEnabledChanged;
		    PlayerManager.Settings.CompleteMissionByClickChanged -= OnModelCompleteMissionByClickEnabledChanged;
            PlayerManager.Settings.HalfResolutionEnabledChanged -= OnModelSettingsHalfResolutionEnabledChanged;
            PlayerManager.Settings.ShaderSettings.VehicleReflectionChanged -= OnModelVehicleReflectionEnabledChanged;
            PlayerManager.Settings.ShaderSettings.VehicleMasksChanged -= OnModelVehicleMasksEnabledChanged;
            PlayerManager.Settings.ShaderSettings.VehicleNormalMapChanged -= OnModelVehicleNormalMapEnabledChanged;
            PlayerManager.Settings.ShaderSettings.VehicleGradientChanged -= OnModelVehicleGradientEnabledChanged;
			

			_view.FlipControlEnabledChanged -= OnViewFlipControlEnabledChanged;
			_view.AccelerometerEnabledChanged -= OnViewAccelerometerEnabledChanged;
			_view.AccelerometerSensitivityChanged -= OnViewAccelerometerSensitivityChanged;
			_view.WheelRotateMaxAngleChanged -= OnViewWheelRotateMaxAngleChanged;
			_view.WheelControlTypeChanged -= OnViewWheelControlTypeChanged;
			_view.ThrottleControlTypeChanged -= OnViewThrottleControlTypeChanged;
			_view.ControlSettingsButtonClicked -= OnViewControlSettingsButtonClicked;
			_view.SoundEnabledChanged -= OnViewSoundEnabledChanged;
			_view.MusicEnabledChanged -= OnViewMusicEnabledChanged;
			_view.GraphicsQualityChanged -= OnViewGraphicsQualityChanged;
			_view.ResetProgressButtonClicked -= OnResetProgressButtonClicked;
			_view.ResetTutorialButtonClicked -= OnResetTutorialButtonClicked;
			_view.StartConversationButtonClicked -= OnStartConversationButtonClicked;
			_view.ShowFaqButtonClicked -= OnShowFaqButtonClicked;
			_view.TrafficEnabledChanged -= OnViewTrafficEnabledChanged;
			_view.LoadConfigOnStartEnabledChanged -= OnViewLoadConfigOnStartEnabledChanged;
            _view.DamageEnabledChanged -= OnViewDamageEnabledChanged;
		    _view.CompleteMissionByClickEnabledChanged -= OnViewCompleteMissionByClickEnabledChanged;
            _view.HalfResolutionEnabledChanged -= OnViewHalfResolutionEnabledChanged;
            _view.VehicleReflectionEnabledChanged -= OnViewVehicleReflectionEnabledChanged;
            _view.VehicleMasksEnabledChanged -= OnViewVehicleMasksEnabledChanged;
            _view.VehicleNormalMapEnabledChanged -= OnViewVehicleNormalMapEnabledChanged;
            _view.VehicleGradientEnabledChanged -= OnViewVehicleGradientEnabledChanged;
			_view.SwitchLanguageButtonClicked -= OnSwitchLanguageButtonClicked;
			_view.CampaignButtonClicked -= OnCampaignButtonClicked;
			_view.VisualCardsDebugButtonClicked -= OnVisualCardsDebugButtonClicked;
			_view.UnlockUpgradesButtonClicked -= OnUnlockUpgradesButtonClicked;
			_view.FinishAllMissionsButtonClicked -= OnViewFinishAllMissionsButtonClicked;
			_view.GetUpgradeCardsButtonClicked -= OnViewGetUpgradeCardsButtonClicked;
            
			base.UnsubscribeEvents(model, view);
		}

		/// <summary>
		/// Called with the new and the previous GameSettings objects. Either may be null, and each
		/// is checked on its own, so the first load (old null) only attaches and a cleared setting
		/// (new null) only detaches. The handlers removed and added here must match the model list
		/// in SubscribeEvents exactly, or some settings will stop updating the view after a reload.
		/// </summary>
		protected virtual void OnSettingsLoaded (GameSettings newSettings, GameSettings oldSettings)
		{
			if (oldSettings != null)
			{
				oldSettings.ControlVehicleSettings.FlipControlEnabledChanged -= OnModelFlipControlEnabledChanged;
				oldSettings.ControlVehicleSettings.AccelerometerEnabledChanged -= OnModelAccelerometerEnabledChanged;
				oldSettings.ControlVehicleSettings.AccelerometerSensitivityChanged -= OnModelAccelerometerSensitivityChanged;
				oldSettings.ControlVehicleSettings.WheelRotateMaxAngleChanged -= OnModelWheelRotateMaxAngleChanged;
				oldSettings.ControlVehicleSettings.WheelControlTypeChanged -= OnModelWheelControlTypeChanged;
				oldSettings.ControlVehicleSettings.ThrottleControlTypeChanged -= OnModelThrottleControlTypeChanged;
				oldSettings.SoundEnabledChanged -= OnModelSoundEnabledChanged;
				oldSettings.MusicEnabledChanged -= OnModelMusicEnabledChanged;
				oldSettings.GraphicsQualityChanged -= OnModelGraphicsQualityChanged;
				oldSettings.TrafficEnabledChanged -= OnModelTrafficEnabledChanged;
				oldSettings.LoadConfigOnStartChanged -= OnModelLoadConfigOnStartEnabledChanged;
                oldSettings.VehicleDamageEnabledChanged -= OnModelVehicleDamageEnabledChanged;
                oldSettings.CompleteMissionByClickChanged -= OnModelCompleteMissionByClickEnabledChanged;
			    oldSettings.HalfResolutionEnabledChanged -= OnModelSettingsHalfResolutionEnabledChanged;
			    oldSettings.ShaderSettings.VehicleReflectionChanged -= OnModelVehicleReflectionEnabledChanged;
			    oldSettings.ShaderSettings.VehicleMasksChanged -= OnModelVehicleMasksEnabledChanged;
			    oldSettings.ShaderSettings.VehicleNormalMapChanged -= OnModelVehicleNormalMapEnabledChanged;
			    oldSettings.ShaderSettings.VehicleGradientChanged -= OnModelVehicleGradientEnabledChanged;
			}

			if (newSettings != null)
			{
				newSettings.ControlVehicleSettings.FlipControlEnabledChanged += OnModelFlipControlEnabledChanged;
				newSettings.ControlVehicleSettings.AccelerometerEnabledChanged +=
					OnModelAccelerometerEnabledChanged;
				newSettings.ControlVehicleSettings.AccelerometerSensitivityChanged +=
					OnModelAccelerometerSensitivityChanged;
				newSettings.ControlVehicleSettings.WheelRotateMaxAngleChanged +=
					OnModelWheelRotateMaxAngleChanged;
				newSettings.ControlVehicleSettings.WheelControlTypeChanged +=
					OnModelWheelControlTypeChanged;
				newSettings.ControlVehicleSettings.ThrottleControlTypeChanged +=
					OnModelThrottleControlTypeChanged;
				newSettings.SoundEnabledChanged += OnModelSoundEnabledChanged;
				newSettings.MusicEnabledChanged += OnModelMusicEnabledChanged;
				newSettings.GraphicsQualityChanged += OnModelGraphicsQualityChanged;
				newSettings.TrafficEnabledChanged += OnModelTrafficEnabledChanged;
				newSettings.LoadConfigOnStartChanged += OnModelLoadConfigOnStartEnabledChanged;
				newSettings.VehicleDamageEnabledChanged += OnModelVehicleDamageEnabledChanged;
                newSettings.CompleteMissionByClickChanged += OnModelCompleteMissionByClickEnabledChanged;
                newSettings.HalfResolutionEnabledChanged += OnModelSettingsHalfResolutionEnabledChanged;
                newSettings.ShaderSettings.VehicleReflectionChanged += OnModelVehicleReflectionEnabledChanged;
                newSettings.ShaderSettings.VehicleMasksChanged += OnModelVehicleMasksEnabledChanged;
                newSettings.ShaderSettings.VehicleNormalMapChanged += OnModelVehicleNormalMapEnabledChanged;
                newSettings.ShaderSettings.VehicleGradientChanged += OnModelVehicleGradientEnabledChanged;
			}

			// Runs after rewiring, through the base class's parameterless overload, so the view
			// can be refilled from the newly loaded settings.
			SetViewFields();
		}

		/// <summary>
		/// Model handlers ignore their argument and reread the value from PlayerManager.Settings,
		/// so the view shows the stored value even if the event carries something else. Each update
		/// is wrapped in the base class's SetViewField.
		/// </summary>
		protected virtual void OnModelFlipControlEnabledChanged (bool value)
		{
			SetViewField(() => _view.SetFlipControlEnabled(PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabled));
		}

		protected virtual void OnModelWheelControlTypeChanged (EnumControlTypeControlWheel enumControlTypeControlWheel)
		{
			SetViewField(() => _view.SetWheelControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel));
		}

		protected virtual void OnModelThrottleControlTypeChanged (EnumControlTypeControlThrottle enumControlTypeControlThrottle)
		{
			SetViewField(() => _view.SetThrottleControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlThrottle));
		}

		protected virtual void OnModelAccelerometerEnabledChanged(bool accelerometerEnabled)
		{
			SetViewField(() => _view.SetAccelerometerEnabled(PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabled));
		}

		/// <summary>
		/// Uses the same 1 to 4 range as SetViewFields; keep both in step.
		/// </summary>
		protected virtual void OnModelAccelerometerSensitivityChanged(float accelerometerSensitivity)
		{
			SetViewField(() => _view.SetAccelerometerSensitivity(PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivity,
				1,
				4));
		}

		/// <summary>
		/// Uses the same 360, 1080 and 180 values as SetViewFields; keep both in step.
		/// </summary>
		protected virtual void OnModelWheelRotateMaxAngleChanged(int wheelRotateMaxAngle)
		{
			SetViewField(() => _view.SetWheelRotateMaxAngle(PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngle,
				360,
				1080,
				180));
		}

		protected virtual void OnModelTrafficEnabledChanged(bool trafficEnabled)
		{
			SetViewField(() => _view.SetTrafficEnabled(PlayerManager.Settings.TrafficEnabled));
		}

		/// <summary>
		/// Graphics quality range 0 to 6, repeated from SetViewFields.
		/// </summary>
		protected virtual void OnModelGraphicsQualityChanged(int graphicsQuality)
		{
			SetViewField(() => _view.SetGraphicsQuality(PlayerManager.Settings.GraphicsQuality, 0, 6));
		}


		protected virtual void OnModelMusicEnabledChanged(bool musicEnabled)
		{
			SetViewField(() => _view.SetMusicEnabled(PlayerManager.Settings.MusicEnabled));
		}

		protected virtual void OnModelSoundEnabledChanged(bool soundEnabled)
		{
			SetViewField(() => _view.SetSoundEnabled(PlayerManager.Settings.SoundEnabled));
		}

		protected virtual void OnModelLoadConfigOnStartEnabledChanged(bool b)
		{
			SetViewField(() => _view.SetLoadConfigOnStartEnabled(PlayerManager.Settings.LoadConfigOnStart));
		}

		protected virtual void OnModelVehicleDamageEnabledChanged(bool vehicleDamageEnabledChanged)
	    {
            SetViewField(() => _view.SetVehicleDamageEnabled(PlayerManager.Settings.VehicleDamageEnabled));
        }

		protected virtual void OnModelCompleteMissionByClickEnabledChanged(bool completeMissionByClickEnabled)
		{
			SetViewField(() => _view.SetCompleteMissionByClickEnabled(PlayerManager.Settings.CompleteMissionByClick));
		}

		protected virtual void OnModelSettingsHalfResolutionEnabledChanged(bool halfResolutionEnabled)
	    {
	        SetViewField(() => _view.SetHalfResolutionEnabled(PlayerManager.Settings.HalfResolutionEnabled));
	    }

		protected virtual void OnModelVehicleReflectionEnabledChanged(bool vehicleReflectionEnabled)
	    {
	        SetViewField(() => _view.SetVehicleReflectionEnabled(PlayerManager.Settings.ShaderSettings.VehicleReflectionEnabled));
	    }

		protected virtual void OnModelVehicleMasksEnabledChanged(bool vehicleMasksEnabled)
		{
			SetViewField(() => _view.SetVehicleMasksEnabled(PlayerManager.Settings.ShaderSettings.VehicleMasksEnabled));
		}

		protected virtual void OnModelVehicleNormalMapEnabledChanged(bool vehicleNormalMapEnabled)
		{
			SetViewField(() => _view.SetVehicleNormalMapEnabled(PlayerManager.Settings.ShaderSettings.VehicleNormalMapEnabled));
		}

		protected virtual void OnModelVehicleGradientEnabledChanged(bool vehicleGradientEnabled)
		{
			SetViewField(() => _view.SetVehicleGradientEnabled(PlayerManager.Settings.ShaderSettings.VehicleGradientEnabled));
		}

		/// <summary>
		/// View handlers write the value straight into the settings without checks. The write may
		/// raise the matching model event, whose handler then sends the stored value back to the
		/// view, so the control ends up showing whatever the settings accepted.
		/// </summary>
		protected virtual void OnViewFlipControlEnabledChanged(bool flipControlEnabled)
		{
			PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabled = flipControlEnabled;
		}

		protected virtual void OnViewWheelControlTypeChanged(EnumControlTypeControlWheel enumControlTypeControlWheel)
		{
			PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel = enumControlTypeControlWheel;
		}

		protected virtual void OnViewThrottleControlTypeChanged(EnumControlTypeControlThrottle enumControlTypeControlThrottle)
		{
			PlayerManager.Settings.ControlVehicleSettings.TypeControlThrottle = enumControlTypeControlThrottle;
		}

		protected virtual void OnViewAccelerometerEnabledChanged(bool value)
		{
			PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabled = value;
		}

		protected virtual void OnViewAccelerometerSensitivityChanged(float accelerometerSensitivity)
		{
			PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivity = accelerometerSensitivity;
		}

		protected virtual void OnViewWheelRotateMaxAngleChanged(int wheelRotateMaxAngle)
		{
			PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngle = wheelRotateMaxAngle;
		}

		/// <summary>
		/// Does not open anything itself; it queues an event on the game event system for another
		/// part of the game to handle.
		/// </summary>
		protected virtual void OnViewControlSettingsButtonClicked()
		{
			GameEventSystem.Instance.AddEvent(new ControlSettingsButtonClickEvent());
		}

		protected virtual void OnViewSoundEnabledChanged(bool soundEnabled)
		{
			PlayerManager.Settings.SoundEnabled = soundEnabled;
		}

		protected virtual void OnViewMusicEnabledChanged(bool musicEnabled)
		{
			PlayerManager.Settings.MusicEnabled = musicEnabled;
		}

		protected virtual void OnViewGraphicsQualityChanged(int graphicsQuality)
		{
			PlayerManager.Settings.GraphicsQuality = graphicsQuality;
		}

		/// <summary>
		/// Progress is not reset here. This only queues a request for a confirmation dialog and
		/// passes the current player model along with it.
		/// </summary>
		protected virtual void OnResetProgressButtonClicked()
		{
			GameEventSystem.Instance.AddEvent(new ShowConfirmResetProgressDialogControlEvent(_model));
		}

		/// <summary>
		/// As with the progress reset, it only queues a confirmation dialog event that carries the
		/// player model.
		/// </summary>
		protected virtual void OnResetTutorialButtonClicked()
		{
			GameEventSystem.Instance.AddEvent(new ShowConfirmResetTutorialDialogControlEvent(_model));
		}

		protected virtual void OnShowFaqButtonClicked()
		{
			HelpshiftManager.Instance.ShowFAQClick();
		}

		/// <summary>
		/// Passes null as the argument to the help manager's conversation call.
		/// </summary>
		protected virtual void OnStartConversationButtonClicked()
		{
			HelpshiftManager.Instance.ShowConversationClick (null);
		}

		protected virtual void OnViewTrafficEnabledChanged(bool trafficEnabled)
		{
			PlayerManager.Settings.TrafficEnabled = trafficEnabled;
		}

		protected virtual void OnViewLoadConfigOnStartEnabledChanged(bool loadConfigOnStart)
		{
			PlayerManager.Settings.LoadConfigOnStart = loadConfigOnStart;
		}

		protected virtual void OnViewDamageEnabledChanged(bool vehicleDamageEnabled)
		{
			PlayerManager.Settings.VehicleDamageEnabled = vehicleDamageEnabled;
		}

		protected virtual void OnViewCompleteMissionByClickEnabledChanged(bool completeMissionByClickEnabled)
		{
			PlayerManager.Settings.CompleteMissionByClick = completeMissionByClickEnabled;	
		}

        protected virtual void OnViewHalfResolutionEnabledChanged(bool halfResolutionEnabled)
		{
			PlayerManager.Settings.HalfResolutionEnabled = halfResolutionEnabled;
		}

	    protected virtual void OnViewVehicleGradientEnabledChanged(bool vehicleGradientEnabled)
		{
			PlayerManager.Settings.ShaderSettings.VehicleGradientEnabled = vehicleGradientEnabled;
		}

	    protected virtual void OnViewVehicleReflectionEnabledChanged(bool vehicleReflectionEnabled)
	    {
	        PlayerManager.Settings.ShaderSettings.VehicleReflectionEnabled = vehicleReflectionEnabled;
	    }

		protected virtual void OnViewVehicleMasksEnabledChanged(bool vehicleMasksEnabled)
		{
			PlayerManager.Settings.ShaderSettings.VehicleMasksEnabled = vehicleMasksEnabled;
		}

		protected virtual void OnViewVehicleNormalMapEnabledChanged(bool vehicleNormalMapEnabled)
		{
			PlayerManager.Settings.ShaderSettings.VehicleNormalMapEnabled = vehicleNormalMapEnabled;
		}

		/// <summary>
		/// Cycles the locale to the next LanguageCode by taking the current language's code as an
		/// int, adding one and wrapping by the number of enum values. For example, with five values
		/// and a current code of 4, (4 + 1) % 5 gives 0, the first language. Cycling through every
		/// language this way works only while the LanguageCode values are numbered 0 to n-1 with no
		/// gaps.
		/// </summary>
		protected virtual void OnSwitchLanguageButtonClicked()
		{
			var index = (int) ParkingMania2.LocalizationSystem.Localization.Instance.Language.Code;
			var newIndex = (LanguageCode) ((index + 1)%Enum.GetValues(typeof (LanguageCode)).Length);
			PlayerManager.Settings.Locale = newIndex;
		}

		protected virtual void OnCampaignButtonClicked()
		{
			GameEventSystem.Instance.AddEvent(new CampaignButtonClickEvent());
		}

		protected virtual void OnVisualCardsDebugButtonClicked()
		{
			GameEventSystem.Instance.AddEvent(new VisualCardsButtonClickEvent());
		}

		/// <summary>
		/// Debug action that maxes out every vehicle in the garage. For each vehicle it gives the
		/// remaining cards, upgrades the vehicle and then each component as far as possible, and
		/// unlocks all visual upgrades and skin colours. Money is granted on demand to pay for
		/// upgrades, and the balance is put back at the end. Totals of cards, money and unlocked
		/// visuals are logged at the end.
		/// </summary>
		protected virtual void OnUnlockUpgradesButtonClicked()
		{
			ulong totalCards = 0;
			ulong totalMoney = 0;
			ulong visualCount = 0;

			// Starting money balance, read before any money is granted, and used afterwards to
			// restore the balance.
			long mon = _model.Inventory.CountOf (ItemType.Money);
			foreach (VehicleSaleInfo upgradable in _model.Garage.VehiclesSaleInfos) 
			{
				// Counts the cards before adding them, since CardsRemain is read again right after
				// as the amount to add.
				totalCards += (ulong)upgradable.Upgradable.CardsRemain;
			    upgradable.Upgradable.AddCards(upgradable.Upgradable.CardsRemain);
				CommandResult vehicleResult;
                // Repeats while the upgrade check reports either missing items or that
                // requirements are met; any other status, or a null result, ends the loop. Each
                // pass executes one upgrade step.
                while ((vehicleResult = upgradable.CanUpgrade()) != null &&
                    (vehicleResult.CommandData.CommandStatus == CommandStatus.NotEnoughItems ||
                    vehicleResult.CommandData.CommandStatus == CommandStatus.RequiredOk)) 
				{
					// When the missing item is money, the required Total is added first, so the
					// upgrade can be paid for. CanUpgrade is then called again instead of reusing
					// the earlier result, so the command that runs is built after the money was
					// added.
					ItemQuantityCommandData itemQuantityCommandData = vehicleResult.CommandData as ItemQuantityCommandData;
					if (itemQuantityCommandData != null && itemQuantityCommandData.ItemType == ItemType.Money)
					{
						_model.Inventory.Add (ItemType.Money, itemQuantityCommandData.Total);
						totalMoney += (ulong)itemQuantityCommandData.Total;
                        upgradable.CanUpgrade().Execute(true);
					}
					else
					{
                        upgradable.CanUpgrade().Execute(true);
					}
				}
				// Same pattern as the vehicle loop above, applied to each of the vehicle's
				// components.
				foreach (VehicleComponent component in upgradable.Components)
				{
					totalCards += (ulong)component.Upgradable.CardsRemain;
                    component.Upgradable.AddCards(component.Upgradable.CardsRemain);
					CommandResult componentResult;
                    while ((componentResult = component.CanUpgrade()) != null &&
                        (componentResult.CommandData.CommandStatus == CommandStatus.NotEnoughItems ||
                        componentResult.CommandData.CommandStatus == CommandStatus.RequiredOk))
					{
						ItemQuantityCommandData itemQuantityCommandData = componentResult.CommandData as ItemQuantityCommandData;
						if (itemQuantityCommandData != null && itemQuantityCommandData.ItemType == ItemType.Money)
						{
							_model.Inventory.Add (ItemType.Money, itemQuantityCommandData.Total);
							totalMoney += (ulong)itemQuantityCommandData.Total;
                            component.CanUpgrade().Execute(true);
						}
						else
						{
                            component.CanUpgrade().Execute(true);
						}
					}
				}
				
				// Flattens every upgrade category into a single sequence of upgrades. visualCount
				// only grows for upgrades that were still locked, so upgrades that were already
				// unlocked are unlocked again but not counted.
				foreach (VehicleUpgrade upgrade in upgradable.UpgrageCategories.SelectMany(cat => cat.Upgrades))
				{
					if (upgrade.IsLocked) visualCount++;
					upgrade.Unlock ();
				}
				// Shared by the skin colour pass below; like the upgrade loop, it counts a colour
				// only if it was locked before the call.
				System.Action<VehicleUpgradeColor> c = delegate(VehicleUpgradeColor color)
				{
					if (color.IsLocked) visualCount++;
					color.Unlock ();
				};
				
				// Picks the upgrades that are VehicleSkin and flattens their colours. ToList is
				// needed because ForEach is a List method, not a LINQ operator.
				upgradable.UpgrageCategories.SelectMany (cat => cat.Upgrades).Where (up => up is VehicleSkin).Cast<VehicleSkin> ().SelectMany (skin => skin.Colors).ToList ().ForEach (c);

				// Called once per vehicle, after its cards, upgrades and unlocks have all been
				// applied.
				upgradable.Change ();
			}
			// Passes the starting balance minus the current one. For example, if the player
			// started with 500, and the grants and spending leave 620, the call adds -120.
			_model.Inventory.Add (ItemType.Money, mon - _model.Inventory.CountOf (ItemType.Money));
			// totalMoney is the sum of the grants only, not the net change in the balance.
			TorralioLogger.Log (string.Format ("cards:{0}, money:{1}, visuals: {2}", totalCards, totalMoney, visualCount), null);
		}

		/// <summary>
		/// Debug action that marks every unfinished mission in every pack as finished with fixed
		/// stats. Missions that are already finished are left as they are.
		/// </summary>
		protected virtual void OnViewFinishAllMissionsButtonClicked()
		{
			foreach (var missionPack in _model.Campaign.MissionPacks)
			{
				// The TakeWhile condition compares the index with the pack's mission count, so it
				// keeps every mission in the pack.
				foreach (var mission in missionPack.Missions.TakeWhile((mission, i) => i < missionPack.Missions.Count))
				{
					if (!mission.IsFinished)
					{
						// Sets one attempt and one completion, and resets IsShowed to false.
						mission.AttemptCount = 1;
						mission.IsShowed = false;
					    mission.CompleteCount = 1;
					    // The finish times are set to a fixed number of seconds before the current
					    // UTC time, and the same value is used for both FinishedTime and
					    // LastFinishedTime.
					    var time = DateTime.UtcNow.AddSeconds(-2592000);
						mission.FinishedTime = time;
						mission.LastFinishedTime = time;
						// The state is set through an AbstractMission cast, and Change goes
						// through the IChangable<EventArgs> interface; either cast throws
						// InvalidCastException if the mission object is not of that type.
						mission.BestTime = 100;
						((AbstractMission)mission).MissionState = Economy.Missions.MissionState.Finished;
						((IChangable<EventArgs>)mission).Change();
					}
				}
			}
		}

		/// <summary>
		/// Debug action that tops up cards for the selected vehicle only. It gives the remaining
		/// cards to the vehicle and to each component but executes no upgrades, so the player can
		/// then buy them by hand. Unlike the other debug actions, it reaches the player through
		/// PlayerManager.Instance rather than _model.
		/// </summary>
		protected virtual void OnViewGetUpgradeCardsButtonClicked()
		{
			VehicleSaleInfo upgradable = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;

            upgradable.Upgradable.AddCards(upgradable.Upgradable.CardsRemain);

            foreach (VehicleComponent component in upgradable.Components)
            {
                component.Upgradable.AddCards(component.Upgradable.CardsRemain);
            }

			// One Change call after all the cards have been added, matching what the unlock-all
			// action does for each vehicle.
			upgradable.Change ();
		}
	}
}
