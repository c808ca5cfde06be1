/*
 * Handles the dialog that confirms restarting a freeride mission. Confirming closes the
 * vehicle-broken and pause dialogs, sends a restart event with its first flag set to true, then
 * cancels the mission. A mission finishing while the dialog is open closes it through the normal
 * close path.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class ConfirmGameRestartDialogPresenter : AbstractConfirmDialogPresenter<IFreerideMission, IConfirmGameRestartDialogView>, IConfirmGameRestartDialogPresenter
    {
        public ConfirmGameRestartDialogPresenter(IConfirmGameRestartDialogView view) : base(view) { }


        protected override void SubscribeEvents(IFreerideMission model, IConfirmGameRestartDialogView view)
        {
            model.MissionFinished += OnMissionFinished;
            base.SubscribeEvents(model, view);
        }


        protected override void UnsubscribeEvents(IFreerideMission model, IConfirmGameRestartDialogView view)
        {
            model.MissionFinished -= OnMissionFinished;
            base.UnsubscribeEvents(model, view);
        }


        protected override void CloseButtonClicked()
        {
        }


        protected override void ConfirmButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.VehicleBroken));
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.InGamePause));
            // Sent before the cancel, with the first flag true where the quit dialog sends false.
            GameEventSystem.Instance.AddEvent(new GameCanRestartControlEvent(true, false));
            GameEventSystem.Instance.AddEvent(new CancelMissionControlEvent());
        }


        protected virtual void OnMissionFinished(IMission mission, bool completed)
        {
            // The mission has already ended, so there is nothing left to restart and the dialog
            // closes as if Close were pressed.
            OnCloseButtonClicked();
        }
    }
}
