namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Visual upgrade card.
	/// </summary>
	public interface IVisualUpgradeCardView : IAbstractVisualUpgradeCardView
	{
	}
}
