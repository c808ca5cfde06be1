/*
 * Shows a plain world object on the minimap with the minimap icon of its type, and binds it to its
 * own presenter.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of a plain world object.
	/// </summary>
	public class SimpleWorldObjectMiniMapMarkerView : AbstractMiniMapMarkerView, ISimpleWorldObjectMiniMapMarkerView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new SimpleWorldObjectMiniMapMarkerPresenter(this);
		}
	}
}
