namespace ParkingMania2.Economy.Visualization.Views.Awards
{
	/// <summary>
	/// Suitcase award.
	/// </summary>
	public interface ISuitcaseAwardView : IAwardView, IView
	{
	}
}
