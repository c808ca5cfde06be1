using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.MapMarkers;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// The player's markers on the world map: one marker per mission pack of the city.
	/// </summary>
	public class PlayerWorldMapMarkersView : AbstractView, IPlayerWorldMapMarkersView
	{
		[SerializeField] private Transform _missionPackMapMarkerViewsRoot;

		protected override IEntityPresenter CreatePresenter()
		{
			return new PlayerWorldMapMarkersPresenter(this);
		}

		public void SetMissionPackMapMarkerViews(List<IMissionPackWorldMapMarkerView> views)
		{
			_missionPackMapMarkerViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
		}
	}
}
