/*
 * Drives a paged tutorial message dialog from its Next button. The view owns the page state, and
 * the presenter only compares the selected page with the page count. Nothing is cached or set on
 * the view. The handler is attached after the base subscription and detached before the base
 * unsubscription.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization.Views.Dialogs.TutorialDialog;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Tutorial message: Next turns the page, and on the last page closes the dialog, which
    /// finishes the tutorial step that showed it.
    /// </summary>
    public class MessageTutorialDialogPresenter : AbstractPresenter<IEntity, IMessageTutorialDialogView>
    {
        public MessageTutorialDialogPresenter(IMessageTutorialDialogView view) : base(view) { }

        protected override void UpdateViewCache(IEntity model)
        {
        }

        protected override void SetViewFields(IEntity model)
        {
        }

        protected override void SubscribeEvents(IEntity model, IMessageTutorialDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.NextButtonClicked += OnNextButtonClicked;
        }

        protected override void UnsubscribeEvents(IEntity model, IMessageTutorialDialogView view)
        {
            view.NextButtonClicked -= OnNextButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnNextButtonClicked()
        {
            // Pages are zero-based. With 4 pages, pages 0 to 2 advance and page 3 raises the close
            // event; with 0 or 1 page, the first click closes.
            if (_view.GetSelectedPage() < _view.GetPageCount() - 1)
            {
                _view.NextPage();
            }
            else
            {
                GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
            }
        }
    }
}
