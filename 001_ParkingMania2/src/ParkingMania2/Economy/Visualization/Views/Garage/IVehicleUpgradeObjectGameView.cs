namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Upgrade object on the vehicle in play.
	/// </summary>
	public interface IVehicleUpgradeObjectGameView : IAbstractVehicleUpgradeObjectView
	{
	}
}
