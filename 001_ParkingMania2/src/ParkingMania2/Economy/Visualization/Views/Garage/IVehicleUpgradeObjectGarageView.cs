namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	/// <summary>
	/// Upgrade object on the garage vehicle.
	/// </summary>
	public interface IVehicleUpgradeObjectGarageView : IAbstractVehicleUpgradeObjectView
	{
	}
}
