namespace ParkingMania2.Economy.Visualization.Views.Items
{
	/// <summary>
	/// Item of a mission award.
	/// </summary>
	public interface IMissionAwardItemView : IItemQuantityView
	{
	}
}
