namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of a parking place.
	/// </summary>
	public interface IParkingPlaceMiniMapMarkerView : IAbstractParkingPlaceMapMarkerView
	{
	}
}
