/*
 * Drives the in-game HUD window for a Player. It builds view caches for the player's bars, the
 * selected vehicle, the city and a filtered list of awards, then pushes them into the view
 * together with the vehicle-control settings. It listens to the settings, the player, the garage,
 * the city, two dialog state machines and view buttons, and re-pushes only the affected fields
 * when something changes. When the window becomes active, a mission finishes or the empty dialog
 * state activates, it requests at most one dialog through GameEventSystem in a fixed priority
 * order and then queues every tutorial that can start. Handlers tied to a moving target (selected
 * vehicle, current FSM state, settings object) move their subscription when that target changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Presenters.Awards;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.Settings;
using FsmMissionState = ParkingMania2.Economy.Core.Fsm.MissionState;
using MissionState = ParkingMania2.Economy.Missions.MissionState;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>Presenter окна Hud.</summary>
    public class HUDWindowPresenter : AbstractPresenter<Player, IHUDWindowView>, IHUDWindowPresenter
    {
        #region Protected Fields

        /// <summary>
        /// The three player bar caches read the same _model and differ only in the view type they
        /// hold.
        /// </summary>
        protected ViewCache<Player, IPlayerHudExperienceBarView> _playerExperienceBarView;
        protected ViewCache<Player, IPlayerHudMoneyBarView> _playerMoneyBarView;
        protected ViewCache<Player, IPlayerHudCrystalBarView> _playerCrystalBarView;

        /// <summary>
        /// Both vehicle caches get the garage's selected vehicle through a lambda, so they follow
        /// whichever vehicle is selected when UpdateViewCache runs; OnVehicleInfoSelectionChanged
        /// relies on this.
        /// </summary>
        protected ViewCache<VehicleSaleInfo, IVehicleObjectGameView> _vehicleObjectGameView;
        protected ViewCache<VehicleSaleInfo, IVehicleSaleInfoHudView> _vehicleSaleInfoHudView;

        /// <summary>
        /// City caches read _model.City lazily in the same way.
        /// </summary>
        protected ViewCache<City, ICityGameView> _cityGameView;
        protected ViewCache<City, ICityMissionInfoView> _cityMissionInfoView;

        /// <summary>
        /// Holds one award view per award from GetAwards; AddModel and RemoveModel are wired to the
        /// player's award events in SubscribeEvents so the list tracks awards added or removed
        /// later.
        /// </summary>
        protected ViewCacheList<IAward, IAbstractAwardVisualizerView> _awardViews;

        #endregion

        #region Constructors

        /// <summary>
        /// The caches stay null after construction; Initialize creates them.
        /// </summary>
        public HUDWindowPresenter(IHUDWindowView view) : base(view)
        {
        }

        #endregion

        #region Protected Methods

        protected override void Initialize(Player model, IHUDWindowView view)
        {
            base.Initialize(model, view);

            // Each getter is a lambda rather than a value, so the cache re-reads _model, and for
            // vehicles the current selection, on every update instead of keeping the object seen
            // here.
            _playerExperienceBarView = new ViewCache<Player, IPlayerHudExperienceBarView>(() => _model, null);
            _playerMoneyBarView = new ViewCache<Player, IPlayerHudMoneyBarView>(() => _model, null);
            _playerCrystalBarView = new ViewCache<Player, IPlayerHudCrystalBarView>(() => _model, null);

            _vehicleObjectGameView = new ViewCache<VehicleSaleInfo, IVehicleObjectGameView>(() => _model.Garage.SelectedVehicleInfo, null);
            _vehicleSaleInfoHudView = new ViewCache<VehicleSaleInfo, IVehicleSaleInfoHudView>(() => _model.Garage.SelectedVehicleInfo, null);

            _cityGameView = new ViewCache<City, ICityGameView>(() => _model.City, null);
            _cityMissionInfoView = new ViewCache<City, ICityMissionInfoView>(() => _model.City, null);

            // The award list is given GetAwards, so it works from the filtered set of four award
            // types and not the player's whole award collection.
            _awardViews = new ViewCacheList<IAward, IAbstractAwardVisualizerView>(GetAwards, SetViewField, _view.SetAwardViews, null, ComplexAwardVisualizerPresenter.GetOrCreateAwardVisualizerView);
        }

        protected override void Uninitialize(Player model, IHUDWindowView view)
        {
            // Each cache destroys its views before its field is cleared; after this method,
            // UpdateViewCache, SetViewFields or UnsubscribeEvents on this instance would
            // dereference null until Initialize runs again.
            _playerExperienceBarView.DestroyView();
            _playerExperienceBarView = null;

            _playerMoneyBarView.DestroyView();
            _playerMoneyBarView = null;

            _playerCrystalBarView.DestroyView();
            _playerCrystalBarView = null;

            _vehicleObjectGameView.DestroyView();
            _vehicleObjectGameView = null;

            _vehicleSaleInfoHudView.DestroyView();
            _vehicleSaleInfoHudView = null;

            _cityGameView.DestroyView();
            _cityGameView = null;

            _cityMissionInfoView.DestroyView();
            _cityMissionInfoView = null;

            _awardViews.DestroyViews();
            _awardViews = null;

            // Called last, mirroring Initialize, which calls the base first.
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(Player model)
        {
            // Refreshes every cache and the award list so their View properties match the current
            // player, selected vehicle and city before they are handed to the view.
            _playerExperienceBarView.UpdateViewCache();
            _playerMoneyBarView.UpdateViewCache();
            _playerCrystalBarView.UpdateViewCache();

            _vehicleObjectGameView.UpdateViewCache();
            _vehicleSaleInfoHudView.UpdateViewCache();

            _cityGameView.UpdateViewCache();
            _cityMissionInfoView.UpdateViewCache();

            _awardViews.UpdateViewsCache();
        }

        protected override void SetViewFields(Player model)
        {
            // The six control values come from PlayerManager.Settings, not from the model. The
            // same six are pushed again in OnSettingsLoaded, and each has its own change handler
            // and subscription, so adding a setting means touching all of those places.
            _view.SetWheelControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel);
            _view.SetThrottleControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlThrottle);
            _view.SetAccelerometrEnabled(PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabled);
            _view.SetAccelerometerSensitivity(PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivity);
            _view.SetWheelRotateMaxAngle(PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngle);
            _view.SetFlipControlEnabled(PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabled);

            // Both flags are worked out from the two dialog state machines, not from the model.
            _view.SetControlsEnable(GetControlsEnable());
            _view.SetControlsVisible(GetControlsVisible());

            // Passes whatever each cache holds right now; this method does not refresh the caches
            // itself.
            _view.SetPlayerExperienceBarView(_playerExperienceBarView.View);
            _view.SetPlayerMoneyBarView(_playerMoneyBarView.View);
            _view.SetPlayerCrystalBarView(_playerCrystalBarView.View);

            _view.SetVehicleObjectGameView(_vehicleObjectGameView.View);
            _view.SetVehicleSaleInfoHudView(_vehicleSaleInfoHudView.View);

            _view.SetCityGameView(_cityGameView.View);
            _view.SetCityMissionInfoView(_cityMissionInfoView.View);

            _awardViews.SetViews();
        }

        protected override void SubscribeEvents(Player model, IHUDWindowView view)
        {
            // The base subscribes first; this class adds its handlers after it.
            base.SubscribeEvents(model, view);

            // Lets OnSettingsLoaded move the six settings handlers when the settings object is
            // replaced.
            PlayerManager.SettingsLoaded += OnSettingsLoaded;
            // These handlers attach to the settings object that is current now; OnSettingsLoaded
            // moves them to any later one.
            PlayerManager.Settings.ControlVehicleSettings.WheelControlTypeChanged += OnWheelControlTypeChanged;
            PlayerManager.Settings.ControlVehicleSettings.ThrottleControlTypeChanged += OnThrottleControlTypeChanged;
            PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabledChanged += OnAccelerometerEnabledChanged;
            PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivityChanged += OnAccelerometerSensitivityChanged;
            PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngleChanged += OnWheelRotateMaxAngleChanged;
            PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabledChanged += OnFlipControlEnabledChanged;

            // Any change on the player rebuilds every view field through OnChanged.
            model.Changed += OnChanged;
            // Multicast handlers run in the order they were added, so the award's view is added
            // before OnAwardAdded decides whether to auto-apply awards.
            model.AwardAdded += _awardViews.AddModel;
            model.AwardRemoved += _awardViews.RemoveModel;
            model.AwardAdded += OnAwardAdded;

            model.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            // Only the vehicle selected now is watched; OnVehicleInfoSelectionChanged moves this
            // handler to each newly selected vehicle.
            model.Garage.SelectedVehicleInfo.VehicleBrokenChange += OnVehicleBrokenChange;

            model.City.MissionFinished += OnMissionFinished;

            _view.SettingsButtonClicked += OnSettingsButtonClicked;
            _view.EmptySpaceButtonClicked += OnEmptySpaceButtonClicked;

            // OnActivate is attached to the state current at this moment; the AfterStateChanged
            // handlers move it to each new state, and the same pattern holds for the tutorial FSM
            // below.
            FsmHelper.FsmInfo.GameDialogFsm.AfterStateChanged += OnGameDialogFsmAfterStateChanged;
            FsmHelper.FsmInfo.GameDialogFsm.CurrentState.OnActivate += OnGameDialogFsmCurrentStateActivate;
            FsmHelper.FsmInfo.GameTutorialDialogFsm.AfterStateChanged += OnGameTutorialDialogFsmAfterStateChanged;
            FsmHelper.FsmInfo.GameTutorialDialogFsm.CurrentState.OnActivate += OnGameTutorialDialogFsmCurrentStateActivate;
            FsmHelper.FsmInfo.GameDialogEmptyState.OnActivate += OnGameDialogEmptyStateActivate;
            FsmHelper.FsmInfo.VehicleBrokenDialogState.OnActivate += OnVehicleBrokenDialogStateOnActivate;
        }

        protected override void UnsubscribeEvents(Player model, IHUDWindowView view)
        {
            // These remove handlers from the current settings object, which matches because
            // OnSettingsLoaded keeps the handlers on whichever settings object is current.
            PlayerManager.SettingsLoaded -= OnSettingsLoaded;
            PlayerManager.Settings.ControlVehicleSettings.WheelControlTypeChanged -= OnWheelControlTypeChanged;
            PlayerManager.Settings.ControlVehicleSettings.ThrottleControlTypeChanged -= OnThrottleControlTypeChanged;
            PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabledChanged -= OnAccelerometerEnabledChanged;
            PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivityChanged -= OnAccelerometerSensitivityChanged;
            PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngleChanged -= OnWheelRotateMaxAngleChanged;
            PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabledChanged -= OnFlipControlEnabledChanged;

            model.Changed -= OnChanged;
            // Delegates from method groups only match the same target instance, so _awardViews
            // must still be the instance used in SubscribeEvents; if Uninitialize has already
            // cleared it, this line throws.
            model.AwardAdded -= _awardViews.AddModel;
            model.AwardRemoved -= _awardViews.RemoveModel;
            model.AwardAdded -= OnAwardAdded;

            model.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            // Matches the subscription because OnVehicleInfoSelectionChanged always leaves the
            // handler on the vehicle that is selected now.
            model.Garage.SelectedVehicleInfo.VehicleBrokenChange -= OnVehicleBrokenChange;

            model.City.MissionFinished -= OnMissionFinished;

            _view.SettingsButtonClicked -= OnSettingsButtonClicked;
            _view.EmptySpaceButtonClicked -= OnEmptySpaceButtonClicked;

            FsmHelper.FsmInfo.GameDialogFsm.AfterStateChanged -= OnGameDialogFsmAfterStateChanged;
            // Removes from the current state, which is where OnGameDialogFsmAfterStateChanged left
            // the handler.
            FsmHelper.FsmInfo.GameDialogFsm.CurrentState.OnActivate -= OnGameDialogFsmCurrentStateActivate;
            FsmHelper.FsmInfo.GameTutorialDialogFsm.AfterStateChanged -= OnGameTutorialDialogFsmAfterStateChanged;
            FsmHelper.FsmInfo.GameTutorialDialogFsm.CurrentState.OnActivate -= OnGameTutorialDialogFsmCurrentStateActivate;
            FsmHelper.FsmInfo.GameDialogEmptyState.OnActivate -= OnGameDialogEmptyStateActivate;
            FsmHelper.FsmInfo.VehicleBrokenDialogState.OnActivate -= OnVehicleBrokenDialogStateOnActivate;

            // The base unsubscribes last, the reverse of SubscribeEvents.
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// Controls are disabled while either FSM shows a dialog state; otherwise they are enabled
        /// only when both current states are active. Example: game dialog state active and not a
        /// dialog, tutorial state inactive, result false.
        /// </summary>
        protected bool GetControlsEnable()
        {
            if(FsmHelper.FsmInfo.GameDialogFsm.CurrentState is IDialogState)
            {
                return false;
            }
            if(FsmHelper.FsmInfo.GameTutorialDialogFsm.CurrentState is IDialogState)
            {
                return false;
            }
            return FsmHelper.FsmInfo.GameDialogFsm.CurrentState.IsActive && FsmHelper.FsmInfo.GameTutorialDialogFsm.CurrentState.IsActive;
        }

        /// <summary>
        /// Only the game dialog FSM decides visibility; a tutorial dialog can disable the controls
        /// but never hides them, which is why the tutorial handlers below update only the enabled
        /// flag.
        /// </summary>
        protected bool GetControlsVisible()
        {
            if(FsmHelper.FsmInfo.GameDialogFsm.CurrentState is IDialogState)
            {
                return false;
            }
            return FsmHelper.FsmInfo.GameDialogFsm.CurrentState.IsActive;
        }

        protected IEnumerable<IAward> GetAwards()
        {
            // ToArray takes a snapshot, so later changes to _model.Awards reach the views only
            // through AddModel and RemoveModel. Level-up, mission-pack and daily awards are left
            // out and are handled by AutoApplyAwards instead.
            return _model.Awards.Where(a => a.AwardType == AwardType.InMissionAward || a.AwardType == AwardType.ParkingAward || a.AwardType == AwardType.CrossroadAward || a.AwardType == AwardType.Purchase).ToArray();
        }

        /// <summary>
        /// Every check must pass: view active, empty dialog state active, mission state active, its
        /// mission Finished, and the player able to upgrade. A Failed mission never leads to a
        /// level-up dialog.
        /// </summary>
        protected virtual bool CanStartLevelUpDialog()
        {
            IState state = FsmHelper.FsmInfo.GameDialogEmptyState;
            FsmMissionState missionState = FsmHelper.FsmInfo.MissionState;
            if(!_view.IsViewActive || !state.IsActive)
            {
                return false;
            }
            if(!missionState.IsActive)
            {
                return false;
            }
            IMission mission = FsmHelper.FsmInfo.MissionState.Mission;
            if(mission.MissionState != MissionState.Finished)
            {
                return false;
            }
            return _model.Upgradable.CanUpgrade;
        }

        protected virtual void StartLevelUpDialog()
        {
            GameEventSystem.Instance.AddEvent(new ShowPlayerLevelUpDialogControlEvent(_model));
        }

        private bool CanShowMissionRestartDialog()
        {
            // Same gate as the other dialogs, plus a completed job money counter blocks the
            // restart offer; the mission state itself decides whether a restart is allowed.
            IState state = FsmHelper.FsmInfo.GameDialogEmptyState;
            FsmMissionState missionState = FsmHelper.FsmInfo.MissionState;
            if(!_view.IsViewActive || !state.IsActive )
            {
                return false;
            }
            // A null counter does not block; only a non-null, complete one does.
            if(PlayerManager.Instance.Player.JobMoneyCounter != null && PlayerManager.Instance.Player.JobMoneyCounter.IsComplete)
            {
                return false;
            }
            if(!missionState.IsActive)
            {
                return false;
            }
            return missionState.CanRestart;
        }

        private void ShowMissionRestartDialog()
        {
            // The "as" cast yields null when the current mission is not an IFreerideMission, and
            // that null is what the event receives.
            GameEventSystem.Instance.AddEvent(new ShowConfirmMissionRestartDialogControlEvent(FsmHelper.FsmInfo.MissionState.Mission as IFreerideMission));
        }

        private bool CanShowMissionNextDialog()
        {
            IState state = FsmHelper.FsmInfo.GameDialogEmptyState;
            FsmMissionState missionState = FsmHelper.FsmInfo.MissionState;
            if(!_view.IsViewActive || !state.IsActive)
            {
                return false;
            }
            if(PlayerManager.Instance.Player.JobMoneyCounter != null && PlayerManager.Instance.Player.JobMoneyCounter.IsComplete)
            {
                return false;
            }
            if(!missionState.IsActive)
            {
                return false;
            }
            IMission mission = FsmHelper.FsmInfo.MissionState.Mission;
            if(mission.MissionState != MissionState.Finished)
            {
                return false;
            }
            IMission nextMission;
            // The next mission is looked up inside the pack that contains the finished one: the
            // first mission whose ParentMission is that mission. Example: pack A, B, C with B's
            // parent A; after finishing A the next mission is B.
            IMissionPack missionPack = PlayerManager.Instance.Player.City.GetMissionPacks().FirstOrDefault(pack => pack.Missions.Contains(mission));
            if(missionPack != null)
            {
                nextMission = missionPack.Missions.FirstOrDefault(m => m.ParentMission == mission);
            }
            else
            {
                // A mission outside every pack falls back to the player's job mission.
                nextMission = PlayerManager.Instance.Player.GetJobMission(false);
            }
            // Offers the dialog only when a next mission exists and reports that it can start now.
            if(nextMission != null && nextMission.CanStart().IsOk())
            {
                return true;
            }
            return false;
        }

        private void ShowMissionNextDialog()
        {
            GameEventSystem.Instance.AddEvent(new ShowConfirmMissionNextDialogControlEvent(FsmHelper.FsmInfo.MissionState.Mission as IFreerideMission));
        }

        private bool CanShowMissionCompleteDialog()
        {
            IState state = FsmHelper.FsmInfo.GameDialogEmptyState;
            FsmMissionState missionState = FsmHelper.FsmInfo.MissionState;
            // Requires the selected vehicle to have an active mission; CanShowFinishGameDialog
            // requires the opposite, so the two never apply at once.
            if(!_view.IsViewActive || !state.IsActive || !PlayerManager.SelectedVehicleSaleInfo.IsAnyActiveMission)
            {
                return false;
            }
            if(!missionState.IsActive)
            {
                return false;
            }
            IMission mission = FsmHelper.FsmInfo.MissionState.Mission;
            // Both Finished and Failed count as a mission end here.
            if(mission.MissionState != MissionState.Finished && mission.MissionState != MissionState.Failed)
            {
                return false;
            }
            return true;
        }

        private void ShowMissionCompleteDialog()
        {
            IMission mission = FsmHelper.FsmInfo.MissionState.Mission;
            // Failed is reported as not completed; only Finished sets the flag.
            bool isCompleted = mission.MissionState == MissionState.Finished;
            GameEventSystem.Instance.AddEvent(new ShowMissionCompleteDialogControlEvent(isCompleted, mission));
        }

        private bool CanShowFinishGameDialog()
        {
            IState state = FsmHelper.FsmInfo.GameDialogEmptyState;
            FsmMissionState missionState = FsmHelper.FsmInfo.MissionState;
            // Mirror of CanShowMissionCompleteDialog: same gates, but the selected vehicle must
            // have no active mission left.
            if(!_view.IsViewActive || !state.IsActive || PlayerManager.SelectedVehicleSaleInfo.IsAnyActiveMission)
            {
                return false;
            }
            if(!missionState.IsActive)
            {
                return false;
            }
            IMission mission = FsmHelper.FsmInfo.MissionState.Mission;
            if(mission.MissionState != MissionState.Finished && mission.MissionState != MissionState.Failed)
            {
                return false;
            }
            return true;
        }

        private void ShowFinishGameDialog()
        {
            GameEventSystem.Instance.AddEvent(new ShowGameFinishDialogControlEvent(_model));
        }

        protected virtual bool CanAutoApplyAwards()
        {
            IState state = FsmHelper.FsmInfo.GameDialogEmptyState;
            // Requires an active view and the empty dialog state, so awards are not offered over
            // another dialog.
            if(!_view.IsViewActive || !state.IsActive)
            {
                return false;
            }
            // Only level-up and mission-pack awards trigger auto-apply; award types shown in the
            // HUD list do not.
            return _model.Awards.Any(award => award.AwardType == AwardType.PlayerLevelUp || award.AwardType == AwardType.MissionPackAward);
        }

        protected virtual void AutoApplyAwards()
        {
            // Iterates a copy, so awards added or removed while the events are posted do not
            // disturb the loop.
            foreach(IAward award in _model.Awards.Where(award => award.AwardType != AwardType.DailyAward).ToList())
            {
                // Only suitcase awards of the level-up or mission-pack type get a confirm dialog,
                // one event per award, so several can be queued in one call.
                if(award is SuitcaseAward)
                {
                    if(award.AwardType == AwardType.PlayerLevelUp || award.AwardType == AwardType.MissionPackAward)
                    {
                        GameEventSystem.Instance.AddEvent(new ShowConfirmApplyAwardDialogControlEvent(award));
                    }
                }
            }
        }

        protected void TryShowDesiredDialog()
        {
            // The else-if chain requests at most one dialog per call, in this priority order.
            // Example: a finished mission while the selected vehicle still has an active mission
            // shows the complete dialog, and level-up is not considered until the next call.
            if(CanShowMissionCompleteDialog())
            {
                ShowMissionCompleteDialog();
            }
            else if(CanStartLevelUpDialog())
            {
                StartLevelUpDialog();
            }
            else if(CanAutoApplyAwards())
            {
                AutoApplyAwards();
            }
            else if(CanShowMissionNextDialog())
            {
                ShowMissionNextDialog();
            }
            else if(CanShowMissionRestartDialog())
            {
                ShowMissionRestartDialog();
            }
            else if(CanShowFinishGameDialog())
            {
                ShowFinishGameDialog();
            }
            // Runs whether or not a dialog was requested above.
            TryStartTutorial();
        }

        protected virtual void TryStartTutorial()
        {
            // Tutorials are queued only while the HUD view is active.
            if(!_view.IsViewActive)
            {
                return;
            }
            // Posts an event for each tutorial that can start, not just the first one, each
            // wrapped in an in-tutorial event.
            foreach(KeyValuePair<TutorialType, Tutorial> pair in _model.Tutorials)
            {
                if(pair.Value.CanStart)
                {
                    GameEventSystem.Instance.AddEvent(new InTutorialControlEvent(new StartTutorialControlEvent(pair.Key)));
                }
            }
        }

        protected override void OnIsActiveChanged(bool isActive)
        {
            base.OnIsActiveChanged(isActive);
            // Becoming inactive does nothing beyond the base; becoming active looks for a dialog
            // to show.
            if(isActive)
            {
                TryShowDesiredDialog();
            }
        }

        protected virtual void OnChanged(object sender, EventArgs eventArgs)
        {
            // Any player change pushes every view field again rather than just the changed one.
            SetViewFields();
        }

        protected virtual void OnSettingsLoaded(GameSettings newSettings, GameSettings oldSettings)
        {
            // Null checks cover the first load, when there is no old settings object, and a load
            // that clears the settings.
            if(oldSettings != null)
            {
                oldSettings.ControlVehicleSettings.WheelControlTypeChanged -= OnWheelControlTypeChanged;
                oldSettings.ControlVehicleSettings.ThrottleControlTypeChanged -= OnThrottleControlTypeChanged;
                oldSettings.ControlVehicleSettings.AccelerometerEnabledChanged -= OnAccelerometerEnabledChanged;
                oldSettings.ControlVehicleSettings.AccelerometerSensitivityChanged -= OnAccelerometerSensitivityChanged;
                oldSettings.ControlVehicleSettings.WheelRotateMaxAngleChanged -= OnWheelRotateMaxAngleChanged;
                oldSettings.ControlVehicleSettings.FlipControlEnabledChanged -= OnFlipControlEnabledChanged;
            }
            if(newSettings != null)
            {
                newSettings.ControlVehicleSettings.WheelControlTypeChanged += OnWheelControlTypeChanged;
                newSettings.ControlVehicleSettings.ThrottleControlTypeChanged += OnThrottleControlTypeChanged;
                newSettings.ControlVehicleSettings.AccelerometerEnabledChanged += OnAccelerometerEnabledChanged;
                newSettings.ControlVehicleSettings.AccelerometerSensitivityChanged += OnAccelerometerSensitivityChanged;
                newSettings.ControlVehicleSettings.WheelRotateMaxAngleChanged += OnWheelRotateMaxAngleChanged;
                newSettings.ControlVehicleSettings.FlipControlEnabledChanged += OnFlipControlEnabledChanged;
            }
            // Reads the values from PlayerManager.Settings, not from newSettings, and pushes all
            // six at once because every one may differ on the new object.
            SetViewField(() =>
                         {
                             _view.SetWheelControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel);
                             _view.SetThrottleControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlThrottle);
                             _view.SetAccelerometrEnabled(PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabled);
                             _view.SetAccelerometerSensitivity(PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivity);
                             _view.SetWheelRotateMaxAngle(PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngle);
                             _view.SetFlipControlEnabled(PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabled);
                         });
        }

        protected virtual void OnWheelControlTypeChanged(EnumControlTypeControlWheel enumControlTypeControlWheel)
        {
            // The event argument is ignored; the value is re-read from the current settings, and
            // the handlers below follow the same rule.
            SetViewField(() => { _view.SetWheelControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel); });
        }

        protected virtual void OnThrottleControlTypeChanged(EnumControlTypeControlThrottle enumControlTypeControlThrottle)
        {
            SetViewField(() => { _view.SetThrottleControlType(PlayerManager.Settings.ControlVehicleSettings.TypeControlThrottle); });
        }

        protected virtual void OnAccelerometerEnabledChanged(bool accelerometerEnabled)
        {
            SetViewField(() => { _view.SetAccelerometrEnabled(PlayerManager.Settings.ControlVehicleSettings.AccelerometerEnabled); });
        }

        protected virtual void OnAccelerometerSensitivityChanged(float accelerometerSensitivity)
        {
            SetViewField(() => { _view.SetAccelerometerSensitivity(PlayerManager.Settings.ControlVehicleSettings.AccelerometerSensitivity); });
        }

        protected virtual void OnWheelRotateMaxAngleChanged(int wheelRotateMaxAngle)
        {
            SetViewField(() => { _view.SetWheelRotateMaxAngle(PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngle); });
        }

        protected virtual void OnFlipControlEnabledChanged(bool flipControlEnabled)
        {
            SetViewField(() => { _view.SetFlipControlEnabled(PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabled); });
        }

        protected virtual void OnVehicleBrokenChange(object sender, EventArgs e)
        {
            // Only breaking posts a dialog; a change back to not broken posts nothing.
            if(_model.Garage.SelectedVehicleInfo.IsBroken)
            {
                GameEventSystem.Instance.AddEvent(new ShowVehicleBrokenDialogControlEvent(_model.Garage));
            }
        }

        protected virtual void OnMissionFinished(IMission mission, bool completed)
        {
            // Both outcomes go through the same priority chain; the chain itself tells Finished
            // from Failed.
            TryShowDesiredDialog();
        }

        protected virtual void OnVehicleInfoSelectionChanged(VehicleSaleInfo vehicleSaleInfo, VehicleSaleInfo oldVehicleSaleInfo)
        {
            // Moves the broken-state handler from the old vehicle to the new one so
            // UnsubscribeEvents later removes it from the right object.
            oldVehicleSaleInfo.VehicleBrokenChange -= OnVehicleBrokenChange;
            vehicleSaleInfo.VehicleBrokenChange += OnVehicleBrokenChange;
            SetViewField(() =>
                         {
                             // The caches are refreshed first so their lambdas pick up the new
                             // selection before the views are handed over.
                             _vehicleObjectGameView.UpdateViewCache();
                             _vehicleSaleInfoHudView.UpdateViewCache();
                             _view.SetVehicleObjectGameView(_vehicleObjectGameView.View);
                             _view.SetVehicleSaleInfoHudView(_vehicleSaleInfoHudView.View);
                         });
        }

        protected virtual void OnAwardAdded(IAward award)
        {
            // Called after the award list added its view, since that handler was subscribed first.
            if(CanAutoApplyAwards())
            {
                AutoApplyAwards();
            }
        }

        protected virtual void OnGameDialogFsmAfterStateChanged(IState oldState, IState newState)
        {
            // Moves the activate handler to the new current state, matching the subscription made
            // in SubscribeEvents.
            oldState.OnActivate -= OnGameDialogFsmCurrentStateActivate;
            newState.OnActivate += OnGameDialogFsmCurrentStateActivate;
            SetViewField(() =>
                         {
                             _view.SetControlsEnable(GetControlsEnable());
                             _view.SetControlsVisible(GetControlsVisible());
                         });
        }

        protected virtual void OnGameDialogFsmCurrentStateActivate()
        {
            SetViewField(() =>
                         {
                             _view.SetControlsEnable(GetControlsEnable());
                             _view.SetControlsVisible(GetControlsVisible());
                         });
        }

        protected virtual void OnGameTutorialDialogFsmAfterStateChanged(IState oldState, IState newState)
        {
            oldState.OnActivate -= OnGameTutorialDialogFsmCurrentStateActivate;
            newState.OnActivate += OnGameTutorialDialogFsmCurrentStateActivate;
            // The tutorial FSM only affects whether controls are enabled, never their visibility.
            SetViewField(() => { _view.SetControlsEnable(GetControlsEnable()); });
        }

        protected virtual void OnGameTutorialDialogFsmCurrentStateActivate()
        {
            SetViewField(() => { _view.SetControlsEnable(GetControlsEnable()); });
        }

        protected virtual void OnGameDialogEmptyStateActivate()
        {
            // Returning to the empty dialog state means no dialog is open, so the next one in
            // priority order can be requested.
            TryShowDesiredDialog();
        }

        protected virtual void OnVehicleBrokenDialogStateOnActivate()
        {
            // Only tutorials are tried here, not the dialog chain.
            TryStartTutorial();
        }

        protected virtual void OnSettingsButtonClicked()
        {
            // The settings button opens the in-game pause dialog for this player.
            GameEventSystem.Instance.AddEvent(new ShowInGamePauseDialogControlEvent(_model));
        }

        protected virtual void OnEmptySpaceButtonClicked()
        {
        }

        #endregion
    }
}
