/*
 * Named live value that adds the current player's total money spent to the money currently held in
 * the inventory.
 */
using ParkingMania2.Economy;

using ParkingMania2.Economy.Items;

namespace ParkingMania2.Algorithms.Strings
{
	public class PlayerTotalMoneySelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public PlayerTotalMoneySelfExpression()
        {
        }

        public string Name
        {
            get { return "PlayerTotalMoney"; }
        }

        public override long Value
        {
            get {
                ParkingMania2.Economy.Existing.Player player = ParkingMania2.Economy.PlayerManager.Instance.Player;
                // For example, 300 spent plus 120 held gives 420.
                return player.TotalMoneySpent + player.Inventory.CountOf( ItemType.Money );
            }
        }
    }
}
