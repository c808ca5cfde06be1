/*
 * Shows an item conversion rule as input item quantities, set through SetItemsForCoversion, and as
 * resulting item quantities.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IConversionRuleView : IView
		{
				void SetItemsForCoversion(IEnumerable<IItemQuantityView> items);

				void SetResultItems(IEnumerable<IItemQuantityView> items);
		}
}
