/*
 * Base item view with its ItemType, an unsigned capacity and a parameterless Clicked event.
 */
using System;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IItemView : IView
		{
				event Action Clicked;

				void SetItemType(ItemType itemType);

				void SetCapacity(ulong capacity);
		}
}
