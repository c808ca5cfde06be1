/*
 * Mini-map parking place marker for the campaign that adds a mission info setter.
 */
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	public interface ICampaignParkingPlaceMiniMapMarkerView : IParkingPlaceMiniMapMarkerView
	{
		void						SetMissionInfo(MissionInfo missionInfo);
	}
}
