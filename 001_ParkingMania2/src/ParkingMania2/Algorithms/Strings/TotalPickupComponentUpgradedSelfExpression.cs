/*
 * Named live value exposing the garage's TotalPickupComponentUpgraded figure for the current
 * player; Value queries the player manager every time it is read.
 */
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
    public class TotalPickupComponentUpgradedSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public TotalPickupComponentUpgradedSelfExpression()
        {
        }

        public string Name
        {
            get { return "TotalPickupComponentUpgraded"; }
        }

        public override long Value
        {
            get
            {
                return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.TotalPickupComponentUpgraded;
            }
        }
    }
}
