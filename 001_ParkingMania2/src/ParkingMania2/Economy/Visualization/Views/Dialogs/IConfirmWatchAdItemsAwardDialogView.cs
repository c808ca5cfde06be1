/*
 * Watch-ad award dialog for item awards that adds the item type and quantity.
 */
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs
{
	public interface IConfirmWatchAdItemsAwardDialogView : IConfirmWatchAdAwardDialogView
	{
		void				SetItemType(ItemType itemType);
		void				SetQuantity(long quantity);
	}
}
