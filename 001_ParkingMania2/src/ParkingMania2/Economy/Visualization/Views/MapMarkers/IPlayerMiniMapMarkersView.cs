/*
 * Mini-map container for the player's markers. Parking place and item quantity markers are set as
 * whole lists and the player marker is set on its own. Simple world object markers are added one
 * at a time.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	public interface IPlayerMiniMapMarkersView : IAbstractPlayerMapMarkersView
	{
		void										SetParkingPlaceMapMarkerViews(List<IParkingPlaceMiniMapMarkerView> views);
		void										SetItemQuantityMapMarkerViews(List<IItemQuantityMiniMapMarkerView> views);
		void										SetPlayerMapMarkerView(IPlayerMiniMapMarkerView view);
		void										AddSimpleWorldObjectMapMarkerView(ISimpleWorldObjectMiniMapMarkerView view);
	}
}
