namespace ParkingMania2.Economy.Visualization.Views.Items
{
	/// <summary>
	/// Award item in the mission info.
	/// </summary>
	public interface IMissionInfoAwardItemView : IItemQuantityView
	{
	}
}
