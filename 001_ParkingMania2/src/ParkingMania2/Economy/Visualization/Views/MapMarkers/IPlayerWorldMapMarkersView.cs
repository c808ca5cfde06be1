/*
 * World map container for the player's markers that receives the mission pack markers as one list.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	public interface IPlayerWorldMapMarkersView : IAbstractPlayerMapMarkersView
	{
		void										SetMissionPackMapMarkerViews(List<IMissionPackWorldMapMarkerView> views);
	}
}
