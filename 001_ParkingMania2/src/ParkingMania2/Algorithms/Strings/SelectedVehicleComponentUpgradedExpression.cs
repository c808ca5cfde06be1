/*
 * Evaluates to the total component upgrades of the vehicle currently selected in the player's
 * garage, read on each call.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public class SelectedVehicleComponentUpgradedExpression : AbstractExpession<long>
    {
        public SelectedVehicleComponentUpgradedExpression() { }

        public override long Evaluate()
        {
            return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.TotalComponentUpgraded;
        }
    }
}
