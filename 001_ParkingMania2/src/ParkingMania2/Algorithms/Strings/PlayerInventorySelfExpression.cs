/*
 * Named live count of one item type in the current player's inventory; the Name is the item type's
 * enum name, so two instances for the same type share a name.
 */
using ParkingMania2.Economy;

using ParkingMania2.Economy.Items;

namespace ParkingMania2.Algorithms.Strings
{
	public class PlayerInventorySelfExpression : SelfExpression<long>, IExpressionWithName
    {
        private ItemType _itemType;

        public PlayerInventorySelfExpression(ItemType itemType)
        {
            _itemType = itemType;
        }

        public ItemType ItemType
        {
            get { return _itemType; }
        }

        public string Name
        {
            get { return _itemType.ToString( ); }
        }

        public override long Value
        {
            get { return ParkingMania2.Economy.PlayerManager.Instance.Player.Inventory.CountOf( _itemType ); }
        }
    }
}
