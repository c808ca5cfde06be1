/*
 * Transition that accepts every vehicle choice and passes the event's sale info to the player's
 * garage as its selected vehicle.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Makes the chosen vehicle the garage's selected one.
    /// </summary>
    public class SelectVehicleTransition : AbstractTypedTransition<SelectVehicleControlEvent>
    {
        public SelectVehicleTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(SelectVehicleControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(SelectVehicleControlEvent controlEvent)
        {
            // Later component selections act on this sale info through
            // PlayerManager.SelectedVehicleSaleInfo.
            PlayerManager.Instance.Player.Garage.SetSelectedVehicleInfo(controlEvent.VehicleSaleInfo);
        }
    }
}
