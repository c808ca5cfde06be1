namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// The player's map markers.
	/// </summary>
	public interface IAbstractPlayerMapMarkersView : IView
	{
	}
}
