/*
 * Wires the complete button of the tutorial skip dialog to a game event. The presenter caches
 * nothing, sets no fields and never closes the dialog itself. The handler is attached after the
 * base subscription and detached before the base unsubscription.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Skip offer of the running tutorial: its click completes the tutorial, whose step
    /// transition then closes this dialog.
    /// </summary>
    public class SkipTutorialDialogPresenter : AbstractPresenter<IEntity, ISkipTutorialDialogView>
    {
        public SkipTutorialDialogPresenter(ISkipTutorialDialogView view) : base(view) { }

        protected override void UpdateViewCache(IEntity model)
        {
        }

        protected override void SetViewFields(IEntity model)
        {
        }

        protected override void SubscribeEvents(IEntity model, ISkipTutorialDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.CompleteTutorialButtonClicked += OnCompleteTutorialButtonClicked;
        }

        protected override void UnsubscribeEvents(IEntity model, ISkipTutorialDialogView view)
        {
            view.CompleteTutorialButtonClicked -= OnCompleteTutorialButtonClicked;
            base.UnsubscribeEvents(model, view);
        }

        protected virtual void OnCompleteTutorialButtonClicked()
        {
            // Every click queues one completion event.
            GameEventSystem.Instance.AddEvent(new CompleteTutorialControlEvent());
        }
    }
}
