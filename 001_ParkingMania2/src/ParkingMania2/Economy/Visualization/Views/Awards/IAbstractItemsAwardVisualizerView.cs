/*
 * Award visualizer for one item type: the type, a long quantity and a float duration are each
 * passed in through a separate setter.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface IAbstractItemsAwardVisualizerView : IAbstractAwardVisualizerView
		{
				void SetItemType(ItemType itemType);

				void SetQuantity(long quantity);

				void SetDuration(float duration);
		}
}
