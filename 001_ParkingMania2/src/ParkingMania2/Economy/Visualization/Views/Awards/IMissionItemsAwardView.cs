namespace ParkingMania2.Economy.Visualization.Views.Awards
{
	/// <summary>
	/// Items award of a mission.
	/// </summary>
	public interface IMissionItemsAwardView : IItemsAwardView, IView
	{
	}
}
