namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Vehicle level bar of a garage list entry.
	/// </summary>
	public interface IVehicleSaleInfoLevelBarGarageMenuView : IVehicleSaleInfoLevelBarView
	{
	}
}
