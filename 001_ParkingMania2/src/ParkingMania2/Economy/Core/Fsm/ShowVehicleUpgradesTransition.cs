namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Opens the upgrades of a type in the customize menu.
    /// </summary>
    public class ShowVehicleUpgradesTransition : EmptyTransition<ShowUpgradesButtonClickEvent>
    {
        public ShowVehicleUpgradesTransition(IState initialState, IState targetState) : base(initialState, targetState) { }
    }
}
