/*
 * Evaluates to how many items of the configured type the current player's inventory holds, counted
 * again on each call.
 */
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Algorithms.Strings
{
    public class PlayerInventoryExpression : AbstractExpession<long>
    {
        private ItemType _itemType;

        public PlayerInventoryExpression( ItemType itemType )
        {
            _itemType = itemType;
        }

        public override long Evaluate()
        {
            return ParkingMania2.Economy.PlayerManager.Instance.Player.Inventory.CountOf( _itemType );
        }
    }
}
