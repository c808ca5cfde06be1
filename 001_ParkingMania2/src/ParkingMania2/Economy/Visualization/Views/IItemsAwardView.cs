/*
 * Award view composed of item quantity views, supplied as one sequence.
 */
using System.Collections.Generic;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IItemsAwardView : IAwardView, IView
		{
				void SetItemViews(IEnumerable<IItemQuantityView> views);
		}
}
