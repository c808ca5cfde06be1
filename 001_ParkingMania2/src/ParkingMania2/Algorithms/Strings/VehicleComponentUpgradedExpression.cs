/*
 * Evaluates to the total component upgrades of the garage vehicle with the given id, looked up on
 * each call.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public class VehicleComponentUpgradedExpression : AbstractExpession<long>
    {
        private string _vehicleId;

        public VehicleComponentUpgradedExpression( string vehicleId )
        {
            _vehicleId = vehicleId;
        }

        public override long Evaluate()
        {
            var vehicleInfo = ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.GetVehicleById( _vehicleId );

            // An id with no matching vehicle gives -1, which stays distinct from a vehicle with
            // zero upgrades.
            if( vehicleInfo != null )
                return vehicleInfo.TotalComponentUpgraded;

            return -1;
        }
    }
}
