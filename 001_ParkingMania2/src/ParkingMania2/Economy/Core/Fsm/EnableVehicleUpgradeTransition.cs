namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Puts the chosen upgrade on, in place of the one of its category.
    /// </summary>
    public class EnableVehicleUpgradeTransition : AbstractTypedTransition<EnableVehicleUpgradeControlEvent>
    {
        public EnableVehicleUpgradeTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(EnableVehicleUpgradeControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(EnableVehicleUpgradeControlEvent controlEvent)
        {
            controlEvent.VehicleUpgrade.UpgradeCategory.EnabledUpgrade = controlEvent.VehicleUpgrade;
        }
    }
}
