namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Repair items card.
	/// </summary>
	public interface IRepairItemsCardView : IAbstractRepairItemsCardView
	{
	}
}
