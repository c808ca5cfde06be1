namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Upgrade object on a preview vehicle.
	/// </summary>
	public interface IVehicleUpgradeObjectPreviewView : IAbstractVehicleUpgradeObjectView
	{
	}
}
