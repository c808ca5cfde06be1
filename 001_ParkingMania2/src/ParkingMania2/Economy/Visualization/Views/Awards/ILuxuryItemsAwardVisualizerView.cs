/*
 * Items award visualizer that also shows a float bonus multiplier and a separate long extra
 * quantity.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface ILuxuryItemsAwardVisualizerView : IAbstractItemsAwardVisualizerView
		{
				void SetBonusMultiplier(float bonusMultiplier);

				void SetExtraQuantity(long quantity);
		}
}
