namespace ParkingMania2.Economy.Visualization.Views.Awards
{
	/// <summary>
	/// Items award whose items fly as particles.
	/// </summary>
	public interface IParticleItemsAwardVisualizerView : IAbstractParticleItemsAwardVisualizerView
	{
	}
}
