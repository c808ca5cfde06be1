using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.MiniMarker;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Marker on the minimap, shown with the small icon of its type.
	/// </summary>
	public abstract class AbstractMiniMapMarkerView : AbstractMapMarkerView<MiniMapMarkerWidget>
	{
		protected override ExtendedSprite GetIcon(string type)
		{
			return UGUIRoot.Instance.SpriteManager.GetMiniMapMarkerIcon(type);
		}
	}
}
