/*
 * Parking place map marker that adds an expire time, its limit, and a selection view state.
 */
namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	public interface IAbstractParkingPlaceMapMarkerView : IAbstractMapMarkerView
	{
		void						SetExpireTimeLimit(float time);
		void						SetExpireTime(float time);
		void						SetViewState(ParkingPlaceMapMarkerViewState state);
	}
}
