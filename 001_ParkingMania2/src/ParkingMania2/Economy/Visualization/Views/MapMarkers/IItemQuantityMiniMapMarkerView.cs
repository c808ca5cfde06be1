namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of an item in the world.
	/// </summary>
	public interface IItemQuantityMiniMapMarkerView : IAbstractItemQuantityMapMarkerView
	{
	}
}
