using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Leaves the component upgrades with no component of the selected vehicle selected.
    /// </summary>
    public class DeselectVehicleComponentTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        public DeselectVehicleComponentTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            PlayerManager.SelectedVehicleSaleInfo.SelectedComponent = null;
        }
    }
}
