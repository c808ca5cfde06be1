/*
 * Named live value exposing the garage's TotalLightweightComponentUpgraded figure for the current
 * player; Value queries the player manager every time it is read.
 */
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
    public class TotalLightweightComponentUpgradedSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public TotalLightweightComponentUpgradedSelfExpression()
        {
        }

        public string Name
        {
            get { return "TotalLightweightComponentUpgraded"; }
        }

        public override long Value
        {
            get
            {
                return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.TotalLightweightComponentUpgraded;
            }
        }
    }
}
