namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Vehicle level bar.
	/// </summary>
	public interface IVehicleSaleInfoLevelBarView : IAbstractVehicleSaleInfoLevelBarView
	{
	}
}
