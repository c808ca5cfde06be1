/*
 * Minimap view that parents marker views under four roots, one per marker group, for the
 * PlayerMiniMapMarkersPresenter it creates. Parking place and item quantity markers arrive as
 * lists, the player marker arrives alone, and world object markers arrive one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.MapMarkers;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// The player's markers on the minimap: parking places, items lying in the world, the player
	/// and plain world objects, each group under its own root.
	/// </summary>
	public class PlayerMiniMapMarkersView : AbstractView, IPlayerMiniMapMarkersView
	{
		[SerializeField] private Transform _parkingPlaceMapMarkerViewsRoot;
		[SerializeField] private Transform _itemQuantityMapMarkerViewsRoot;
		[SerializeField] private Transform _playerMapMarkerViewRoot;
		[SerializeField] private Transform _simpleWorldObjectMapMarkerViewsRoot;

		protected override IEntityPresenter CreatePresenter()
		{
			return new PlayerMiniMapMarkersPresenter(this);
		}

		public void SetParkingPlaceMapMarkerViews(List<IParkingPlaceMiniMapMarkerView> views)
		{
			// Cast<AbstractView> throws InvalidCastException, once enumerated, if a marker in the
			// list is not an AbstractView.
			_parkingPlaceMapMarkerViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
		}

		public void SetItemQuantityMapMarkerViews(List<IItemQuantityMiniMapMarkerView> views)
		{
			_itemQuantityMapMarkerViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
		}

		public void SetPlayerMapMarkerView(IPlayerMiniMapMarkerView view)
		{
			_playerMapMarkerViewRoot.AddChild(view.ToAbstractView().transform);
		}

		public void AddSimpleWorldObjectMapMarkerView(ISimpleWorldObjectMiniMapMarkerView view)
		{
			// This is called once per world object marker, and each call appends another child
			// under the root.
			_simpleWorldObjectMapMarkerViewsRoot.AddChild(view.ToAbstractView().transform);
		}
	}
}
