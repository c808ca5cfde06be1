namespace ParkingMania2.Economy.Visualization.Views.Windows
{
	/// <summary>
	/// Logo window.
	/// </summary>
	public interface ILogoWindowView : IAbstractWindowView
	{
	}
}
