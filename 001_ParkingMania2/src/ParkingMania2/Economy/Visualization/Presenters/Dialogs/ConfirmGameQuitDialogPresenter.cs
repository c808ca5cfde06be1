/*
 * Handles the dialog that confirms quitting a freeride mission. Confirming queues events in order:
 * close the vehicle-broken and pause dialogs, report the vehicle's broken state, disable restart,
 * then cancel the mission. If the mission finishes while the dialog is open, it closes itself
 * through the normal close path.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class ConfirmGameQuitDialogPresenter : AbstractConfirmDialogPresenter<IFreerideMission, IConfirmGameQuitDialogView>, IConfirmGameQuitDialogPresenter
    {
        public ConfirmGameQuitDialogPresenter(IConfirmGameQuitDialogView view) : base(view) { }


        protected override void SubscribeEvents(IFreerideMission model, IConfirmGameQuitDialogView view)
        {
            // Subscribed before the base call and removed before the base call in
            // UnsubscribeEvents.
            model.MissionFinished += OnMissionFinished;
            base.SubscribeEvents(model, view);
        }


        protected override void UnsubscribeEvents(IFreerideMission model, IConfirmGameQuitDialogView view)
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
            // Passes the vehicle's broken state as it is at the moment of quitting.
            GameEventSystem.Instance.AddEvent(new GameVehicleBrokenControlEvent(_model.Vehicle.IsBroken));
            // Unlike the restart dialog, the first flag is false, so the cancelled mission is not
            // restarted.
            GameEventSystem.Instance.AddEvent(new GameCanRestartControlEvent(false, false));
            GameEventSystem.Instance.AddEvent(new CancelMissionControlEvent());
        }


        protected virtual void OnMissionFinished(IMission mission, bool completed)
        {
            // A mission that ends on its own makes the quit prompt moot, so it closes as if Close
            // were pressed.
            OnCloseButtonClicked();
        }
    }
}
