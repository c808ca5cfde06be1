
/*
 * Ties the generic show-or-hide dialog transition to the base event type, so one transition
 * handles both showing and hiding.
 */
namespace ParkingMania2.Economy.Core.Fsm.DialogFSM
{
    public class ShowHideDialogTransition : ShowHideDialogTransition<AbstractShowHideDialogControlEvent>
    {
        public ShowHideDialogTransition(IState initialState, IState targetState):base(initialState, targetState)
        {
            
        }
    }
}
