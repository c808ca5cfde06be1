/*
 * Particle items award visualizer carrying the bonus multiplier and extra quantity setters of the
 * luxury views.
 */
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface IRoundedLuxuryParticleItemsAwardVisualizerView : IAbstractParticleItemsAwardVisualizerView
		{
				void SetBonusMultiplier(float bonusMultiplier);

				void SetExtraQuantity(long quantity);
		}
}
