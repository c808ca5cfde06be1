/*
 * Named live value for the total component upgrades of one garage vehicle chosen by id, whether or
 * not that vehicle is selected.
 */
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
    public class VehicleComponentUpgradedSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public const string VehicleComponentUpgradedSuffixKey = "_component_upgraded";

        private string _vehicleId;
        public VehicleComponentUpgradedSelfExpression( string vehicleId )
        {
            _vehicleId = vehicleId;
        }

        public string VehicleId
        {
            get { return _vehicleId; }
        }

        public string Name
        {
            // The name is the id plus the suffix; for example, id "truck" gives
            // "truck_component_upgraded".
            get { return _vehicleId + VehicleComponentUpgradedSuffixKey; }
        }

        public override long Value
        {
            get {
                var vehicleInfo = ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.GetVehicleById( _vehicleId );

                // -1 marks an unknown id, so a comparison such as >= 0 fails for it.
                if( vehicleInfo != null )
                    return vehicleInfo.TotalComponentUpgraded;

                return -1;
            }
        }
    }
}
