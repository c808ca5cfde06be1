/*
 * Particle variant of the luxury award view, adding the same bonus multiplier and extra quantity
 * setters.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface ILuxuryParticleItemsAwardVisualizerView : IAbstractParticleItemsAwardVisualizerView
		{
				void SetBonusMultiplier(float bonusMultiplier);

				void SetExtraQuantity(long quantity);
		}
}
