/*
 * Gives tooltip dialog presenters a common base that points the view's tooltip at the target the
 * subclass supplies and that closes the dialog from the view's close button. Subclasses implement
 * GetTarget and may override CloseButtonClicked.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;

namespace ParkingMania2.Economy.MVPFramework.Presenter
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Base of tooltip dialogs: the tooltip points at the target the subclass gives, and its close
    /// button closes the dialog type the view reports.
    /// </summary>
    public abstract class AbstractTooltipDialogPresenter<TModel, TView> : AbstractPresenter<TModel, TView>
        where TModel : IEntity
        where TView : IAbstractTooltipDialogView
    {
        protected AbstractTooltipDialogPresenter(TView view) : base(view) { }

        protected abstract ITooltipTarget GetTarget();

        protected override void SetViewFields(TModel model)
        {
            // The target is read again each time the view fields are set, so a target that changes
            // with the model is followed.
            _view.SetTarget(GetTarget());
        }

        protected override void SubscribeEvents(TModel model, TView view)
        {
            base.SubscribeEvents(model, view);
            view.CloseButtonClicked += CloseButtonClicked;
        }

        protected override void UnsubscribeEvents(TModel model, TView view)
        {
            // Unsubscribes in the reverse order of SubscribeEvents, so the base class tears down
            // last.
            view.CloseButtonClicked -= CloseButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void CloseButtonClicked()
        {
            // The dialog is not hidden directly. A close event naming the view's dialog type is
            // queued on the game event system, and whatever handles that event closes it.
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }
    }
}
