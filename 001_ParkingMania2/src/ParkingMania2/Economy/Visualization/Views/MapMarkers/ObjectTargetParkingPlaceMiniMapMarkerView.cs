using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of a parking place that is an object target.
	/// </summary>
	public class ObjectTargetParkingPlaceMiniMapMarkerView : ParkingPlaceMiniMapMarkerView, IObjectTargetParkingPlaceMiniMapMarkerView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new ObjectTargetParkingPlaceMiniMapMarkerPresenter(this);
		}
	}
}
