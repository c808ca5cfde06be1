namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of the player.
	/// </summary>
	public interface IPlayerMiniMapMarkerView : IAbstractMapMarkerView
	{
	}
}
