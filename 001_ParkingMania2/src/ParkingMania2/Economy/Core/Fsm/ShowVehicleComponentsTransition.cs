namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Opens the component upgrades of the garage.
    /// </summary>
    public class ShowVehicleComponentsTransition : EmptyTransition<VehicleComponentsButtonClickEvent>
    {
        public ShowVehicleComponentsTransition(IState initialState, IState targetState) : base(initialState, targetState) { }
    }
}
