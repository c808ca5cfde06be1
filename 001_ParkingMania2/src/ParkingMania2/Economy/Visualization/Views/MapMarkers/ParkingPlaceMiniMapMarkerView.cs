using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of a parking place; its selection state is played by the animator.
	/// </summary>
	public class ParkingPlaceMiniMapMarkerView : AbstractMiniMapMarkerView, IParkingPlaceMiniMapMarkerView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new ParkingPlaceMiniMapMarkerPresenter<IParkingPlaceMiniMapMarkerView>(this);
		}

		public void SetViewState(ParkingPlaceMapMarkerViewState state)
		{
			AnimatorStateSaver.SetBool("IsSelected", state == ParkingPlaceMapMarkerViewState.Selected);
			AnimatorStateSaver.SetBool("IsDeselected", state == ParkingPlaceMapMarkerViewState.Deselected);
		}
	}
}
