/*
 * Sorts the city's missions into five view lists, one per mission class, each with its own setter
 * on the city game view. Each list gets a lambda that calls GetMissions and filters by type with
 * OfType. Every refresh therefore reads the current packs and job mission, not a snapshot from
 * Initialize. City events trigger UpdateMissionViews, which refreshes all caches and then sends
 * every list to the view.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Gives the city game view a view for each mission of the city: the missions of its mission
    /// packs and the job mission, grouped by mission type. The groups are rebuilt when a pack is
    /// added or removed and when a mission starts, as a new job mission does.
    /// </summary>
    public class CityGamePresenter : AbstractPresenter<City, ICityGameView>
    {
        #region Protected Fields

        /// <summary>
        /// One list per mission class. ComplexMission missions go to the pizza list, and
        /// BaseCampaignMission also takes its subclasses, since OfType matches derived types.
        /// </summary>
        protected ViewCacheList<IMission, ITaxiMissionView> _taxiMissionViews;
        protected ViewCacheList<IMission, IComplexMissionView> _pizzaMissionViews;
        protected ViewCacheList<IMission, ICampaignMissionView> _campaignMissionViews;
        protected ViewCacheList<IMission, IPickupMissionView> _pickupMissionViews;
        protected ViewCacheList<IMission, IGarbageMissionView> _garbageMissionViews;

        #endregion

        public CityGamePresenter(ICityGameView view) : base(view)
        {
        }

        #region Protected Methods

        /// <summary>
        /// The lists are created after base.Initialize. Each lambda reads _model only when its list
        /// refreshes.
        /// </summary>
        protected override void Initialize(City model, ICityGameView view)
        {
            base.Initialize(model, view);

            _taxiMissionViews = new ViewCacheList<IMission, ITaxiMissionView>(() => GetMissions().OfType<TaxiMission>(), SetViewField, _view.SetTaxiMissionViews);
            _pizzaMissionViews = new ViewCacheList<IMission, IComplexMissionView>(() => GetMissions().OfType<ComplexMission>(), SetViewField, _view.SetPizzaMissionViews);
            _campaignMissionViews = new ViewCacheList<IMission, ICampaignMissionView>(() => GetMissions().OfType<BaseCampaignMission>(), SetViewField, _view.SetCampaignMissionViews);
            _pickupMissionViews = new ViewCacheList<IMission, IPickupMissionView>(() => GetMissions().OfType<PickupMission>(), SetViewField, _view.SetPickupMissionViews);
            _garbageMissionViews = new ViewCacheList<IMission, IGarbageMissionView>(() => GetMissions().OfType<GarbageMission>(), SetViewField, _view.SetGarbageMissionViews);
        }

        /// <summary>
        /// Each list destroys its views and is dropped before base.Uninitialize, so a later
        /// Initialize starts with new lists.
        /// </summary>
        protected override void Uninitialize(City model, ICityGameView view)
        {
            _taxiMissionViews.DestroyViews();
            _taxiMissionViews = null;

            _pizzaMissionViews.DestroyViews();
            _pizzaMissionViews = null;

            _campaignMissionViews.DestroyViews();
            _campaignMissionViews = null;

            _pickupMissionViews.DestroyViews();
            _pickupMissionViews = null;

            _garbageMissionViews.DestroyViews();
            _garbageMissionViews = null;

            base.Uninitialize(model, view);
        }

        /// <summary>
        /// Called before SetViewFields, so every list holds views for the current missions when
        /// they are sent to the view.
        /// </summary>
        protected override void UpdateViewCache(City model)
        {
            _taxiMissionViews.UpdateViewsCache();
            _pizzaMissionViews.UpdateViewsCache();
            _campaignMissionViews.UpdateViewsCache();
            _pickupMissionViews.UpdateViewsCache();
            _garbageMissionViews.UpdateViewsCache();
        }

        protected override void SetViewFields(City model)
        {
            _taxiMissionViews.SetViews();
            _pizzaMissionViews.SetViews();
            _campaignMissionViews.SetViews();
            _pickupMissionViews.SetViews();
            _garbageMissionViews.SetViews();
        }

        /// <summary>
        /// Handlers are attached after the base subscription and detached before the base
        /// unsubscription, mirroring each other.
        /// </summary>
        protected override void SubscribeEvents(City model, ICityGameView view)
        {
            base.SubscribeEvents(model, view);

            model.MissionPackAdded += OnMissionPackAdded;
            model.MissionPackRemoved += OnMissionPackRemoved;
            model.MissionStarted += OnMissionStarted;
        }

        protected override void UnsubscribeEvents(City model, ICityGameView view)
        {
            model.MissionPackAdded -= OnMissionPackAdded;
            model.MissionPackRemoved -= OnMissionPackRemoved;
            model.MissionStarted -= OnMissionStarted;

            base.UnsubscribeEvents(model, view);
        }

        /// <summary>
        /// The missions of every mission pack of the city, then the job mission if there is one.
        /// </summary>
        protected IEnumerable<IMission> GetMissions()
        {
            // Evaluated lazily: packs and the job mission are read when the result is enumerated.
            // With two packs of three missions plus a job mission it yields the six pack missions
            // and then the job mission; with no job mission, just the six.
            IEnumerable<IMission> missions = _model.GetMissionPacks().SelectMany(pack => pack.Missions);
            IMission jobMission = _model.JobMissionContainer.Mission;
            return jobMission == null ? missions : missions.Concat(new[] { jobMission });
        }

        protected virtual void UpdateMissionViews()
        {
            // Both steps run inside one SetViewField call, cache first, so the views sent are
            // always the freshly refreshed ones.
            SetViewField(() =>
                         {
                             UpdateViewCache(_model);
                             SetViewFields(_model);
                         });
        }

        protected virtual void OnMissionPackAdded(IMissionPack missionPack)
        {
            UpdateMissionViews();
        }

        protected virtual void OnMissionPackRemoved(IMissionPack missionPack)
        {
            UpdateMissionViews();
        }

        protected virtual void OnMissionStarted(IMission mission)
        {
            // Any start rebuilds all five lists, not only the group of the mission that started.
            UpdateMissionViews();
        }

        #endregion
    }
}
