namespace ParkingMania2.Economy.Visualization.Views.Windows
{
	/// <summary>
	/// A window.
	/// </summary>
	public interface IAbstractWindowView : IView
	{
	}
}
