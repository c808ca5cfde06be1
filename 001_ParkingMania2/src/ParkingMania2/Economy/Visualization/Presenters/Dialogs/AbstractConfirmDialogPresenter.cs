using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Base of confirm dialogs. A confirm or close click closes the dialog type the view reports and
    /// then runs the subclass handler, so what the handler queues (closing the dialogs beneath,
    /// leaving the window) finds this dialog already closed.
    /// </summary>
    public abstract class AbstractConfirmDialogPresenter<TModel, TView> : AbstractPresenter<TModel, TView>
        where TModel : IEntity
        where TView : IAbstractConfirmDialogView
    {
        protected AbstractConfirmDialogPresenter(TView view) : base(view) { }

        protected override void UpdateViewCache(TModel model)
        {
        }

        protected override void SetViewFields(TModel model)
        {
        }

        protected override void SubscribeEvents(TModel model, TView view)
        {
            base.SubscribeEvents(model, view);

            view.ConfirmButtonClicked += OnConfirmButtonClicked;
            view.CloseButtonClicked += OnCloseButtonClicked;
        }

        protected override void UnsubscribeEvents(TModel model, TView view)
        {
            view.ConfirmButtonClicked -= OnConfirmButtonClicked;
            view.CloseButtonClicked -= OnCloseButtonClicked;

            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// What confirming does besides closing the dialog.
        /// </summary>
        protected abstract void ConfirmButtonClicked();

        /// <summary>
        /// What closing does besides closing the dialog.
        /// </summary>
        protected abstract void CloseButtonClicked();

        protected virtual void OnConfirmButtonClicked()
        {
            CloseDialog();
            ConfirmButtonClicked();
        }

        protected virtual void OnCloseButtonClicked()
        {
            CloseDialog();
            CloseButtonClicked();
        }

        protected void CloseDialog()
        {
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }
    }
}
