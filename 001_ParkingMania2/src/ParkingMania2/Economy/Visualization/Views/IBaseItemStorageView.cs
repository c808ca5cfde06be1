/*
 * Storage view over item views of type U, which can be any IItemQuantityView. SetItems replaces
 * the whole set, and items can also be added or removed one by one.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IBaseItemStorageView<U> : IView where U : IItemQuantityView
		{
				void SetItems(IEnumerable<U> items);

				void AddItem(U item);

				void RemoveItem(U item);
		}
}
