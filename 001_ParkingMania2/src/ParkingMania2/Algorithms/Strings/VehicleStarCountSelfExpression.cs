/*
 * Named live value for the selected vehicle's star count; the vehicle it reports is whichever one
 * is selected when Value is read.
 */
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
    public class VehicleStarCountSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public VehicleStarCountSelfExpression( )
        {
        }

        public string Name
        {
            get { return "VehicleStarCount"; }
        }

        public override long Value
        {
            get
            {
                return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.VehicleStarCount;
            }
        }
    }
}
