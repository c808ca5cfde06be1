namespace ParkingMania2.Economy.Visualization.Views
{
	/// <summary>
	/// Information panel about the running mission.
	/// </summary>
	public interface IMissionInfoView : IView
	{
	}
}
