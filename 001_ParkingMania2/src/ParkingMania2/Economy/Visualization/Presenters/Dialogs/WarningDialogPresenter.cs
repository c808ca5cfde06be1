/*
 * Closes a warning dialog when its close button is clicked. It holds no cached data and sets no
 * fields; it only attaches and detaches the close handler around the base subscription.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Warning dialog: its close click closes the dialog type the view reports.
    /// </summary>
    public class WarningDialogPresenter : AbstractPresenter<IEntity, IWarningDialogView>
    {
        public WarningDialogPresenter(IWarningDialogView view) : base(view) { }

        protected override void UpdateViewCache(IEntity model)
        {
        }

        protected override void SetViewFields(IEntity model)
        {
        }

        protected override void SubscribeEvents(IEntity model, IWarningDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.CloseButtonClicked += OnCloseButtonClicked;
        }

        protected override void UnsubscribeEvents(IEntity model, IWarningDialogView view)
        {
            view.CloseButtonClicked -= OnCloseButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnCloseButtonClicked()
        {
            // The type is read from the view at click time, so one presenter can serve any warning
            // dialog type.
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }
    }
}
