namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of a parking place that is an object target.
	/// </summary>
	public interface IObjectTargetParkingPlaceMiniMapMarkerView : IParkingPlaceMiniMapMarkerView
	{
	}
}
