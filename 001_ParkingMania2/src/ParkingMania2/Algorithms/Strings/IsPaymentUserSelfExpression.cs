/*
 * Named live flag that is true when the current player's real money spent is above zero; Value
 * reads the player again on every access.
 */
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
	public class IsPaymentUserSelfExpression : SelfExpression<bool>, IExpressionWithName
    {
        public IsPaymentUserSelfExpression()
        {
        }

        public string Name
        {
            get { return "IsPaymentUser"; }
        }

        public override bool Value
        {
            get { return ParkingMania2.Economy.PlayerManager.Instance.Player.RealMoneySpent > 0; }
        }
    }
}
