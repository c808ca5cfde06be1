namespace ParkingMania2.Economy.Core.Fsm.DialogFSM
{
    /// <summary>
    /// Opens and closes dialogs. A show event of the target dialog's type opens it over the state
    /// left (a dialog left this way keeps its view and is shown again on return); shown again while
    /// open, the dialog is rebuilt for the new model. A hide event of the left dialog's type
    /// runs its close callbacks before the machine moves on (what the state entered looks at, e.g.
    /// the suitcases left to show, is then as the callback left it) and removes the dialog after.
    /// </summary>
    public class ShowHideDialogTransition<T> : AbstractTypedTransition<T> where T : AbstractShowHideDialogControlEvent
    {
        public ShowHideDialogTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            if (controlEvent.Show)
                return TargetState is IDialogState && ((IDialogState)TargetState).DialogType == controlEvent.DialogType;

            return !SelfLoop && InitialState is IDialogState && ((IDialogState)InitialState).DialogType == controlEvent.DialogType;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            HideDialogControlEvent hideEvent = controlEvent as HideDialogControlEvent;
            if (!controlEvent.Show)
            {
                if (hideEvent != null && hideEvent.BeforeHide != null)
                    hideEvent.BeforeHide();
                if (hideEvent != null && hideEvent.AfterHide != null)
                    hideEvent.AfterHide();
                return;
            }

            IDialogState dialogState = (IDialogState)TargetState;
            ShowDialogControlEvent showEvent = controlEvent as ShowDialogControlEvent;
            if (SelfLoop)
                dialogState.DestroyDialogView(true);
            dialogState.SetModel(showEvent != null ? showEvent.Model : null);
            dialogState.ProcessEvent(controlEvent);
            if (SelfLoop)
                dialogState.CreateDialogView();
        }

        public override void FinishTypedEvent(T controlEvent)
        {
            HideDialogControlEvent hideEvent = controlEvent as HideDialogControlEvent;
            if (!controlEvent.Show)
                ((IDialogState)InitialState).DestroyDialogView(hideEvent != null && hideEvent.Immediate);
        }
    }
}
