/*
 * Keeps the running mission paused while the pause dialog is shown and turns its buttons into
 * queued control events. Initialize sets the mission's IsPaused flag and builds a view cache for
 * the player's job money counter. Uninitialize destroys that cached view and clears the flag, so
 * the two calls must stay paired. UpdateViewCache refreshes the cache before SetViewFields hands
 * its view to the dialog. Restart and quit ask for confirmation about the current mission, cast to
 * IFreerideMission.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Daily;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Presenter for the pause dialog of a running mission, which the mission's clock waits for
    /// while it is shown. Restart and quit open their confirmations for the mission being played;
    /// settings opens the in-game settings window.
    /// </summary>
    public class InGamePauseDialogPresenter : AbstractPresenter<Player, IInGamePauseDialogView>
    {
        /// <summary>
        /// Pairs the player's JobMoneyCounter with the progress view made by
        /// GetOrCreateJobMissionElementProgressView; it is set only between Initialize and
        /// Uninitialize.
        /// </summary>
        private ViewCache<DailyMissionElement, IAbstractDailyMissionElementProgressView> _jobMissionElementProgressView;


        public InGamePauseDialogPresenter(IInGamePauseDialogView view) : base(view) { }


        /// <summary>
        /// The progress view of the player's job, shared by the dialogs that show it. Only the
        /// money counter of a job has a progress view.
        /// </summary>
        public static IAbstractDailyMissionElementProgressView GetOrCreateJobMissionElementProgressView(DailyMissionElement model)
        {
            // Any other element gets no view, and so does a null model, since "is" is false for
            // null. AbstractConfirmMissionDialogPresenter passes this same method to its own
            // cache, so both dialogs build the job view the same way.
            if (model is DailyMissionItemCounter)
            {
                return ViewFactory.GetOrCreateView<IEntity, IDailyMissionItemCounterProgressView>(model);
            }
            return null;
        }


        protected override void Initialize(Player model, IInGamePauseDialogView view)
        {
            base.Initialize(model, view);
            // The flag is set after base initialization and cleared in Uninitialize before base
            // uninitialization, so the pause covers the presenter's whole bound lifetime.
            FsmHelper.FsmInfo.MissionState.Mission.IsPaused = true;
            _jobMissionElementProgressView = new ViewCache<DailyMissionElement, IAbstractDailyMissionElementProgressView>(() => _model.JobMoneyCounter, GetOrCreateJobMissionElementProgressView);
        }


        protected override void Uninitialize(Player model, IInGamePauseDialogView view)
        {
            // The cached view is destroyed before its reference is dropped, so no job progress
            // view outlives the dialog.
            _jobMissionElementProgressView.DestroyView();
            _jobMissionElementProgressView = null;
            FsmHelper.FsmInfo.MissionState.Mission.IsPaused = false;
            base.Uninitialize(model, view);
        }


        protected override void UpdateViewCache(Player model)
        {
            _jobMissionElementProgressView.UpdateViewCache();
        }


        protected override void SetViewFields(Player model)
        {
            _view.SetJobMissionElementProgressView(_jobMissionElementProgressView.View);
        }


        protected override void SubscribeEvents(Player model, IInGamePauseDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.CloseButtonClicked += OnCloseButtonClicked;
            view.RestartButtonClicked += OnRestartButtonClicked;
            view.QuitButtonClicked += OnQuitButtonClicked;
            view.SettingsButtonClicked += OnSettingsButtonClicked;
        }


        protected override void UnsubscribeEvents(Player model, IInGamePauseDialogView view)
        {
            view.CloseButtonClicked -= OnCloseButtonClicked;
            view.RestartButtonClicked -= OnRestartButtonClicked;
            view.QuitButtonClicked -= OnQuitButtonClicked;
            view.SettingsButtonClicked -= OnSettingsButtonClicked;
            base.UnsubscribeEvents(model, view);
        }


        protected virtual void OnCloseButtonClicked()
        {
            // This only queues the close. The pause is lifted in Uninitialize, not here.
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }


        /// <summary>
        /// The confirmation opens over this dialog, which stays open beneath it.
        /// </summary>
        protected virtual void OnRestartButtonClicked()
        {
            // "as" gives null when the running mission is not an IFreerideMission, and that null
            // is what the confirmation receives.
            GameEventSystem.Instance.AddEvent(new ShowConfirmGameRestartDialogControlEvent(FsmHelper.FsmInfo.MissionState.Mission as IFreerideMission));
        }


        protected virtual void OnQuitButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new ShowConfirmGameQuitDialogControlEvent(FsmHelper.FsmInfo.MissionState.Mission as IFreerideMission));
        }


        protected virtual void OnSettingsButtonClicked()
        {
            // Unlike close, this queues no close event for the pause dialog, so the mission stays
            // paused.
            GameEventSystem.Instance.AddEvent(new SettingsButtonClickEvent());
        }
    }
}
