/*
 * Parking place minimap marker for a campaign mission. It adds a localized mission name label and
 * creates a CampaignParkingPlaceMiniMapMarkerPresenter.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.MapMarkers;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Minimap marker of a campaign mission's parking place, named after its mission.
	/// </summary>
	public class CampaignParkingPlaceMiniMapMarkerView : ParkingPlaceMiniMapMarkerView, ICampaignParkingPlaceMiniMapMarkerView
	{
		[SerializeField] private LocalizedText _missionNameText;

		protected override IEntityPresenter CreatePresenter()
		{
			return new CampaignParkingPlaceMiniMapMarkerPresenter(this);
		}

		public void SetMissionInfo(MissionInfo missionInfo)
		{
			// The mission's Name becomes the label's source string, the same slot the other views
			// fill with localization keys.
			_missionNameText.SourceString = missionInfo.Name;
		}
	}
}
