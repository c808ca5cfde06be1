namespace ParkingMania2.Economy.Visualization.Views.Items
{
	/// <summary>
	/// Repair cards of the player's storage.
	/// </summary>
	public interface IItemStorageRepairCardView : IAbstractItemStorageRepairCardView
	{
	}
}
