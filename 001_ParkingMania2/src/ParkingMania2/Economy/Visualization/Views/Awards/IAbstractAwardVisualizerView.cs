namespace ParkingMania2.Economy.Visualization.Views.Awards
{
	/// <summary>
	/// Plays the visualisation of an award.
	/// </summary>
	public interface IAbstractAwardVisualizerView : IView
	{
	}
}
