/*
 * Daily award dialog that shows an item type and quantity and raises an event for its apply
 * button.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
	public interface IDailyAwardDialogView : IAbstractDialogView
	{
		event Action				ApplyButtonClicked;

		void						SetItemType(ItemType itemType);
		void						SetQuantity(long quantity);
	}
}
