/*
 * Keeps the minimap markers for the player's city in two view lists, one for parking places and
 * one for items lying in the world. Both lists are built on initialize, refreshed and set
 * together, and destroyed on uninitialize. Only the item list follows the city's added and removed
 * events. Parking place markers change only when the cache is updated. The marker type of each
 * parking place is chosen by its visibility and by whether a campaign mission starts there.
 */
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// The player's minimap markers: one per parking place of the city and one per item lying in
    /// the world, the latter kept in step as items are added and removed.
    /// </summary>
    public class PlayerMiniMapMarkersPresenter : AbstractPlayerMapMarkersPresenter<Player, IPlayerMiniMapMarkersView>
    {
        /// <summary>
        /// Parking place markers, each created through GetOrCreateParkingPlaceMapMarkerView.
        /// </summary>
        protected ViewCacheList<ParkingPlace, IParkingPlaceMiniMapMarkerView> _parkingPlaceMapMarkerViews;
        /// <summary>
        /// Item markers, kept in step with the city through AddModel and RemoveModel.
        /// </summary>
        protected ViewCacheList<ItemQuantityWorldObject, IItemQuantityMiniMapMarkerView> _itemQuantityMapMarkerViews;

        public PlayerMiniMapMarkersPresenter(IPlayerMiniMapMarkersView view) : base(view)
        {
        }

        protected override void Initialize(Player model, IPlayerMiniMapMarkersView view)
        {
            base.Initialize(model, view);

            _parkingPlaceMapMarkerViews = new ViewCacheList<ParkingPlace, IParkingPlaceMiniMapMarkerView>(
                () => _model.City.ParkingPlaces,
                SetViewField,
                _view.SetParkingPlaceMapMarkerViews,
                null,
                GetOrCreateParkingPlaceMapMarkerView);
            // Unlike the parking place list, no view factory argument is given here.
            _itemQuantityMapMarkerViews = new ViewCacheList<ItemQuantityWorldObject, IItemQuantityMiniMapMarkerView>(
                () => _model.City.ItemQuantityObjects,
                SetViewField,
                _view.SetItemQuantityMapMarkerViews);
        }

        protected override void Uninitialize(Player model, IPlayerMiniMapMarkersView view)
        {
            // The views are destroyed before the lists are dropped, so the marker views do not
            // outlive the presenter.
            _parkingPlaceMapMarkerViews.DestroyViews();
            _parkingPlaceMapMarkerViews = null;
            _itemQuantityMapMarkerViews.DestroyViews();
            _itemQuantityMapMarkerViews = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(Player model)
        {
            _parkingPlaceMapMarkerViews.UpdateViewsCache();
            _itemQuantityMapMarkerViews.UpdateViewsCache();
        }

        protected override void SetViewFields(Player model)
        {
            _parkingPlaceMapMarkerViews.SetViews();
            _itemQuantityMapMarkerViews.SetViews();
        }

        protected override void SubscribeEvents(Player model, IPlayerMiniMapMarkersView view)
        {
            base.SubscribeEvents(model, view);
            // AddModel and RemoveModel of the current list are attached directly. The list must
            // not be replaced between subscribe and unsubscribe, or the handlers will not match.
            model.City.ItemQuantityWorldObjectAdded += _itemQuantityMapMarkerViews.AddModel;
            model.City.ItemQuantityWorldObjectRemoved += _itemQuantityMapMarkerViews.RemoveModel;
        }

        protected override void UnsubscribeEvents(Player model, IPlayerMiniMapMarkersView view)
        {
            model.City.ItemQuantityWorldObjectAdded -= _itemQuantityMapMarkerViews.AddModel;
            model.City.ItemQuantityWorldObjectRemoved -= _itemQuantityMapMarkerViews.RemoveModel;
            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// An object target gets the object target marker, the start place of a campaign mission
        /// the campaign marker, and any other place the plain parking place marker.
        /// </summary>
        protected virtual IParkingPlaceMiniMapMarkerView GetOrCreateParkingPlaceMapMarkerView(ParkingPlace parkingPlace)
        {
            // The ObjectTarget check comes first, so an object target place gets that marker even
            // if a campaign mission starts there.
            if (parkingPlace.Visiblity == ParkingPlaceVisibility.ObjectTarget)
            {
                return ViewFactory.GetOrCreateView<IEntity, IObjectTargetParkingPlaceMiniMapMarkerView>(parkingPlace);
            }

            // Matches only campaign missions whose start place is this very place; a place that is
            // only the destination of such missions falls through to the plain marker.
            if (parkingPlace.Missions.OfType<BaseCampaignMission>().Any(m => m.StartPlace == parkingPlace))
            {
                return ViewFactory.GetOrCreateView<IEntity, ICampaignParkingPlaceMiniMapMarkerView>(parkingPlace);
            }

            return ViewFactory.GetOrCreateView<IEntity, IParkingPlaceMiniMapMarkerView>(parkingPlace);
        }
    }
}
