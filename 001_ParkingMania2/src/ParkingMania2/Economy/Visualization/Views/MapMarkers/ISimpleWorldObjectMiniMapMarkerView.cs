namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of a plain world object.
	/// </summary>
	public interface ISimpleWorldObjectMiniMapMarkerView : IAbstractMapMarkerView
	{
	}
}
