namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle card shown while upgrading.
	/// </summary>
	public interface IVehicleSaleInfoCardUpgradeView : IAbstractVehicleSaleInfoCardView
	{
	}
}
