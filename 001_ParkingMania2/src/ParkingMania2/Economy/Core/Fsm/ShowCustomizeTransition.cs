namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Opens the customize menu of the garage.
    /// </summary>
    public class ShowCustomizeTransition : EmptyTransition<CustomizeButtonClickEvent>
    {
        public ShowCustomizeTransition(IState initialState, IState targetState) : base(initialState, targetState) { }
    }
}
