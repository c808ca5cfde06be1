namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Card of a currency (money or crystals).
	/// </summary>
	public interface ICurrencyItemsCardView : IItemsCardView
	{
	}
}
