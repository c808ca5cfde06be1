/*
 * Map marker for an item quantity that adds the item type plus an expire time and its limit.
 */
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	public interface IAbstractItemQuantityMapMarkerView : IAbstractMapMarkerView
	{
		void							SetExpireTimeLimit(float time);
		void							SetExpireTime(float time);
		void							SetItemType(ItemType itemType);
	}
}
