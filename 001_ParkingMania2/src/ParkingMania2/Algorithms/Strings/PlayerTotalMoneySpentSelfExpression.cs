/*
 * Named live value for the current player's total money spent, without the money still held;
 * PlayerTotalMoneySelfExpression adds that balance.
 */
using ParkingMania2.Economy;

using ParkingMania2.Economy.Items;

namespace ParkingMania2.Algorithms.Strings
{
	public class PlayerTotalMoneySpentSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public PlayerTotalMoneySpentSelfExpression()
        {
        }

        public string Name
        {
            get { return "PlayerTotalMoneySpent"; }
        }

        public override long Value
        {
            get {
                ParkingMania2.Economy.Existing.Player player = ParkingMania2.Economy.PlayerManager.Instance.Player;
                return player.TotalMoneySpent;
            }
        }
    }
}
