/*
 * Evaluates to true once the current player's real money spent is above zero, read fresh on each
 * call.
 */
namespace ParkingMania2.Algorithms.Strings
{
	public class IsPaymentUserExpression : AbstractExpession<bool>
	{
        public IsPaymentUserExpression( )
        {
        }

        public override bool Evaluate()
        {
            return ParkingMania2.Economy.PlayerManager.Instance.Player.RealMoneySpent > 0;
        }
    }
}
