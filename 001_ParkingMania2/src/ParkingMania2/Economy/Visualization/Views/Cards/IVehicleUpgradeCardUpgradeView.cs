namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle upgrade card shown while upgrading.
	/// </summary>
	public interface IVehicleUpgradeCardUpgradeView : IAbstractVehicleUpgradeCardView
	{
	}
}
