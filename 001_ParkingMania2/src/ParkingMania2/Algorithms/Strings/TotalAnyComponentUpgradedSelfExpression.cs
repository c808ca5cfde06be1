/*
 * Named live value exposing the garage's TotalAnyComponentUpgraded figure for the current player;
 * Value queries the player manager every time it is read.
 */
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
    public class TotalAnyComponentUpgradedSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public TotalAnyComponentUpgradedSelfExpression()
        {
        }

        public string Name
        {
            get { return "TotalAnyComponentUpgraded"; }
        }

        public override long Value
        {
            get
            {
                return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.TotalAnyComponentUpgraded;
            }
        }
    }
}
