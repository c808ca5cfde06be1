namespace ParkingMania2.Economy.Visualization.Views
{
	/// <summary>
	/// A campaign mission.
	/// </summary>
	public interface ICampaignMissionView : IView
	{
	}
}
