namespace ParkingMania2.Economy.Visualization.Views.Items
{
	/// <summary>
	/// Repair cards offered for a broken vehicle.
	/// </summary>
	public interface IVehicleBrokenItemStorageRepairCardView : IAbstractItemStorageRepairCardView
	{
	}
}
