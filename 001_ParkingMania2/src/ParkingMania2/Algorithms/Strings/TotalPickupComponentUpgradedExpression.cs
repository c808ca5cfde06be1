/*
 * Evaluates to the garage's TotalPickupComponentUpgraded figure for the current player, read fresh
 * on each call.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public class TotalPickupComponentUpgradedExpression : AbstractExpession<long>
    {
        public TotalPickupComponentUpgradedExpression()
        {
        }

        public override long Evaluate()
        {
            return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.TotalPickupComponentUpgraded;
        }
    }
}
