namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Vehicle level bar of the top panel.
	/// </summary>
	public interface IVehicleSaleInfoLevelBarTopPanelView : IVehicleSaleInfoLevelBarView
	{
	}
}
