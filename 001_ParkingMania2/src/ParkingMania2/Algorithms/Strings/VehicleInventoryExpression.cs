/*
 * Evaluates to how many items of the configured type the selected vehicle's inventory holds,
 * rather than the player's own inventory, counted on each call.
 */
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Algorithms.Strings
{
	public class VehicleInventoryExpression : AbstractExpession<long>
	{
        private ItemType _itemType;

        public VehicleInventoryExpression( ItemType itemType )
        {
            _itemType = itemType;
        }

        public override long Evaluate()
        {
            return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Inventory.CountOf( _itemType );
        }
    }
}
