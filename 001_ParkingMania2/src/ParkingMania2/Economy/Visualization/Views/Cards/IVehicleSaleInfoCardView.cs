namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle card.
	/// </summary>
	public interface IVehicleSaleInfoCardView : IAbstractVehicleSaleInfoCardView
	{
	}
}
