/*
 * Named live count of one item type in the selected vehicle's inventory; its Name is the item
 * type's enum name, the same name PlayerInventorySelfExpression uses for the player's count of
 * that type.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
	public class VehicleInventorySelfExpression : SelfExpression<long>, IExpressionWithName
	{
        private ItemType _itemType;

        public VehicleInventorySelfExpression( ItemType itemType )
        {
            _itemType = itemType;
        }

        public string Name
        {
            get { return _itemType.ToString( ); }
        }

        public override long Value
        {
            get { return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Inventory.CountOf( _itemType ); }
        }
    }
}
