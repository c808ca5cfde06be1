/*
 * Evaluates to the selected vehicle's GoodsMaxCapacity minus its GoodsCapacity, cast to long; for
 * example, 10 minus 7 gives 3.
 */
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Algorithms.Strings
{
	public class VehicleCapacityExpression : AbstractExpession<long>
	{
        public VehicleCapacityExpression( )
        {
        }

        public override long Evaluate()
        {
            VehicleSaleInfo vehicleInfo = ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
            return (long) ( vehicleInfo.GoodsMaxCapacity - vehicleInfo.GoodsCapacity );
        }
    }
}
