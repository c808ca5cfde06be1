namespace ParkingMania2.Economy.Visualization.Views
{
	/// <summary>
	/// Storage showing one view per item quantity.
	/// </summary>
	public interface IItemStorageView : IBaseItemStorageView<IItemQuantityView>
	{
	}
}
