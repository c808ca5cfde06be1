/*
 * Transition that accepts every component choice and records it on the sale info of the vehicle
 * currently selected in PlayerManager.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Selects a component of the selected vehicle.
    /// </summary>
    public class SelectVehicleComponentTransition : AbstractTypedTransition<SelectVehicleComponentControlEvent>
    {
        public SelectVehicleComponentTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(SelectVehicleComponentControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(SelectVehicleComponentControlEvent controlEvent)
        {
            // The write goes to the static SelectedVehicleSaleInfo, so the component belongs to
            // whichever vehicle is selected at that moment; SelectVehicleTransition changes that
            // target.
            PlayerManager.SelectedVehicleSaleInfo.SelectedComponent = controlEvent.VehicleComponent;
        }
    }
}
