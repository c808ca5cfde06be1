namespace ParkingMania2.Economy.Visualization.Views
{
	/// <summary>
	/// Bar that items fly into when an award is applied.
	/// </summary>
	public interface IItemContainerBarView : IView
	{
	}
}
