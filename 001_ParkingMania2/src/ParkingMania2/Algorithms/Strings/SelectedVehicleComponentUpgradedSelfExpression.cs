/*
 * Named live value for the total component upgrades of the garage's selected vehicle; the vehicle
 * it reports is whichever one is selected when Value is read.
 */
using ParkingMania2.Economy;
namespace ParkingMania2.Algorithms.Strings
{
    public class SelectedVehicleComponentUpgradedSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public SelectedVehicleComponentUpgradedSelfExpression() { }

        public string Name
        {
            get { return "SelectedVehicleComponentUpgraded"; }
        }

        public override long Value
        {
            get
            {
                return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.TotalComponentUpgraded;
            }
        }
    }
}
