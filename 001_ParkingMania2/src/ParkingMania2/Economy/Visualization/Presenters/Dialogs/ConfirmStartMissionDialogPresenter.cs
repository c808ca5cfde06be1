using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Presenter for the dialog that offers to start a mission the upgraded vehicle can now play.
    /// Confirm starts it with the garage's selected vehicle, as the map's start button does.
    /// </summary>
    public class ConfirmStartMissionDialogPresenter : AbstractConfirmDialogPresenter<IMission, IConfirmStartMissionDialogView>
    {
        public ConfirmStartMissionDialogPresenter(IConfirmStartMissionDialogView view) : base(view) { }


        protected override void SetViewFields(IMission model)
        {
            base.SetViewFields(model);
            _view.SetCarId(model.GetRequiredVehicleId());
            _view.SetMissionIndex(model.MissionIndex);
            _view.SetCanStart(model.CanStart().CommandData);
        }


        protected override void SubscribeEvents(IMission model, IConfirmStartMissionDialogView view)
        {
            base.SubscribeEvents(model, view);
            model.CanStartChanged += OnCanStartChanged;
        }


        protected override void UnsubscribeEvents(IMission model, IConfirmStartMissionDialogView view)
        {
            model.CanStartChanged -= OnCanStartChanged;
            base.UnsubscribeEvents(model, view);
        }


        protected override void CloseButtonClicked()
        {
        }


        /// <summary>
        /// A mission that cannot start now is not started; the dialog just closes.
        /// </summary>
        protected override void ConfirmButtonClicked()
        {
            if (_model.CanStart().IsOk())
            {
                GameEventSystem.Instance.AddEvent(new Core.Fsm.TeleportToMissionControlEvent(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo, _model));
            }
        }


        protected virtual void OnCanStartChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanStart(commandResult.CommandData));
        }
    }
}
