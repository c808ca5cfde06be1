/*
 * Keeps one world map marker per mission pack of the player's city. The markers live in a
 * ViewCacheList that is built on initialize and destroyed on uninitialize. The list follows the
 * city's MissionPackAdded and MissionPackRemoved events through its own AddModel and RemoveModel.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;

namespace ParkingMania2.Economy.Visualization.Presenters.MapMarkers
{
    /// <summary>
    /// The player's world map markers: one marker per mission pack of the city, kept in step as
    /// packs are added and removed.
    /// </summary>
    public class PlayerWorldMapMarkersPresenter : AbstractPlayerMapMarkersPresenter<Player, IPlayerWorldMapMarkersView>
    {
        protected ViewCacheList<IMissionPack, IMissionPackWorldMapMarkerView> _missionPackMapMarkerViews;

        public PlayerWorldMapMarkersPresenter(IPlayerWorldMapMarkersView view) : base(view)
        {
        }

        protected override void Initialize(Player model, IPlayerWorldMapMarkersView view)
        {
            base.Initialize(model, view);

            // The method group binds to the City instance in _model at this moment, so later cache
            // updates keep reading packs from that same city object.
            _missionPackMapMarkerViews = new ViewCacheList<IMissionPack, IMissionPackWorldMapMarkerView>(
                _model.City.GetMissionPacks,
                SetViewField,
                _view.SetMissionPackMapMarkerViews);
        }

        protected override void Uninitialize(Player model, IPlayerWorldMapMarkersView view)
        {
            // Destroys the marker views before the list reference is dropped.
            _missionPackMapMarkerViews.DestroyViews();
            _missionPackMapMarkerViews = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(Player model)
        {
            _missionPackMapMarkerViews.UpdateViewsCache();
        }

        protected override void SetViewFields(Player model)
        {
            _missionPackMapMarkerViews.SetViews();
        }

        protected override void SubscribeEvents(Player model, IPlayerWorldMapMarkersView view)
        {
            base.SubscribeEvents(model, view);
            // The list's own AddModel and RemoveModel are attached, so the list must stay the same
            // instance until unsubscription.
            model.City.MissionPackAdded += _missionPackMapMarkerViews.AddModel;
            model.City.MissionPackRemoved += _missionPackMapMarkerViews.RemoveModel;
        }

        protected override void UnsubscribeEvents(Player model, IPlayerWorldMapMarkersView view)
        {
            model.City.MissionPackAdded -= _missionPackMapMarkerViews.AddModel;
            model.City.MissionPackRemoved -= _missionPackMapMarkerViews.RemoveModel;
            base.UnsubscribeEvents(model, view);
        }
    }
}
