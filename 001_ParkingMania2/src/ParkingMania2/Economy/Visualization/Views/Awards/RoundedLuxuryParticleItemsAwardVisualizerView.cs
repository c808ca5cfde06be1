using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Awards;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    /// <summary>
    /// Rounded form of the luxury particle award; shown the same way.
    /// </summary>
    public class RoundedLuxuryParticleItemsAwardVisualizerView : LuxuryParticleItemsAwardVisualizerView, IRoundedLuxuryParticleItemsAwardVisualizerView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new RoundedLuxuryParticleItemsAwardVisualizerPresenter(this);
        }
    }
}
