namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Card of repair items.
	/// </summary>
	public interface IAbstractRepairItemsCardView : IItemsCardView
	{
	}
}
