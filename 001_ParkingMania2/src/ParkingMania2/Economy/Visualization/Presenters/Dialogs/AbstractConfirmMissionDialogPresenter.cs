using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Daily;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Base of the dialogs offered after a mission ends: the next mission, or the same one again.
    /// Confirm restarts the game with that mission; map, back and close leave the game for the map.
    /// </summary>
    public abstract class AbstractConfirmMissionDialogPresenter<TView> : AbstractConfirmDialogPresenter<IFreerideMission, TView>
        where TView : IAbstractConfirmDialogView
    {
        private ViewCache<DailyMissionElement, IAbstractDailyMissionElementProgressView> _jobMissionElementProgressView;


        protected AbstractConfirmMissionDialogPresenter(TView view) : base(view) { }


        /// <summary>
        /// True restarts with the next mission, false with the same one.
        /// </summary>
        protected abstract bool IsNextMission { get; }

        protected abstract IViewButton MapButton { get; }

        protected abstract IViewButton BackButton { get; }

        protected abstract void SetJobMissionElementProgressView(IAbstractDailyMissionElementProgressView view);


        protected override void Initialize(IFreerideMission model, TView view)
        {
            base.Initialize(model, view);
            _jobMissionElementProgressView = new ViewCache<DailyMissionElement, IAbstractDailyMissionElementProgressView>(() => PlayerManager.Instance.Player.JobMoneyCounter, InGamePauseDialogPresenter.GetOrCreateJobMissionElementProgressView);
        }


        protected override void Uninitialize(IFreerideMission model, TView view)
        {
            _jobMissionElementProgressView.DestroyView();
            _jobMissionElementProgressView = null;
            base.Uninitialize(model, view);
        }


        protected override void UpdateViewCache(IFreerideMission model)
        {
            base.UpdateViewCache(model);
            _jobMissionElementProgressView.UpdateViewCache();
        }


        protected override void SetViewFields(IFreerideMission model)
        {
            base.SetViewFields(model);
            SetJobMissionElementProgressView(_jobMissionElementProgressView.View);
        }


        protected override void SubscribeEvents(IFreerideMission model, TView view)
        {
            base.SubscribeEvents(model, view);
            MapButton.ButtonClicked += OnCloseButtonClicked;
            BackButton.ButtonClicked += OnCloseButtonClicked;
        }


        protected override void UnsubscribeEvents(IFreerideMission model, TView view)
        {
            MapButton.ButtonClicked -= OnCloseButtonClicked;
            BackButton.ButtonClicked -= OnCloseButtonClicked;
            base.UnsubscribeEvents(model, view);
        }


        /// <summary>
        /// The dialog closes after the mission is ended: closed first, the HUD would offer it again for
        /// the still finished mission before the game is left.
        /// </summary>
        protected override void OnConfirmButtonClicked()
        {
            ConfirmButtonClicked();
            CloseDialog();
        }


        protected override void OnCloseButtonClicked()
        {
            CloseButtonClicked();
            CloseDialog();
        }


        /// <summary>
        /// Ending the mission with restart allowed starts the game again with the mission.
        /// </summary>
        protected override void ConfirmButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new GameCanRestartControlEvent(true, IsNextMission));
            GameEventSystem.Instance.AddEvent(new CancelMissionControlEvent());
        }


        /// <summary>
        /// Ending the mission without restart finishes the game, which returns to the map. Only
        /// leaving ends the offer: the game shows it again each time no other dialog is open.
        /// </summary>
        protected override void CloseButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new GameVehicleBrokenControlEvent(_model.Vehicle.IsBroken));
            GameEventSystem.Instance.AddEvent(new GameCanRestartControlEvent(false, false));
            GameEventSystem.Instance.AddEvent(new CancelMissionControlEvent());
        }
    }
}
