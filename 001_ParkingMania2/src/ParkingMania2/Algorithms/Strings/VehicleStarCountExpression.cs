/*
 * Evaluates to the star count of the vehicle currently selected in the player's garage, read on
 * each call.
 */
namespace ParkingMania2.Algorithms.Strings
{
	public class VehicleStarCountExpression : AbstractExpession<long>
    {
        public VehicleStarCountExpression()
        {
        }

        public override long Evaluate()
        {
            return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.VehicleStarCount;
        }
    }
}
