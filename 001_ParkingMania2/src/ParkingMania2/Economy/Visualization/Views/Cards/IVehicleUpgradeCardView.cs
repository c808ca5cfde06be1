namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle upgrade card.
	/// </summary>
	public interface IVehicleUpgradeCardView : IAbstractVehicleUpgradeCardView
	{
	}
}
