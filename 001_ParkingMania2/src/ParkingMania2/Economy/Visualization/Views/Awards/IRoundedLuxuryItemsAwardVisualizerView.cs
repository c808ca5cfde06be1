/*
 * Items award visualizer with the same bonus multiplier and extra quantity setters as the luxury
 * variant.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface IRoundedLuxuryItemsAwardVisualizerView : IAbstractItemsAwardVisualizerView
		{
				void SetBonusMultiplier(float bonusMultiplier);

				void SetExtraQuantity(long quantity);
		}
}
